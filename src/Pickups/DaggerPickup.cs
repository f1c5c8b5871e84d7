/*
 * Dagger pickup: collecting it adds one to the dagger ability's count at once. The dagger then
 * flies to the collector, is destroyed on arrival and gives the avatar a charge bonus if one is
 * set.
 */
using UnityEngine;
using System.Collections;

namespace BeastBreaker.Pickups
{
    public class DaggerPickup : Pickup
    {
        public int chargeBonusOnPickup = 0;
        public BeastBreaker.Player.Ability.DaggerAbility ability;
        
        [Tooltip("Distance from the avatar the pickup is actually collected")]
        public float collectRadius = 10f;
        [Tooltip("The time it takes for this object to reach the avatar once picked up")]
        public float attractDuration = 0.4f;

        Transform picker;

        public override void OnPickup(Entity entity)
        {
            Debug.Log("Dagger collected!");
            ability.count.Gain(1);
            picker = entity.transform;
            // Collider off so the collector does not pick it up again during the flight.
            GetComponent<Collider2D>().enabled = false;
            StartCoroutine(PickupCo());
        }

        IEnumerator PickupCo()
        {
            float startTime = Time.time;

            while (Vector2.Distance(picker.position, transform.position) > collectRadius)
            {
                // The blend fraction grows with elapsed time: at 0.2 s with attractDuration 0.4 it
                // is 0.5, and from 0.4 s on it is 1, which snaps the dagger onto the picker.
                transform.position = Vector2.Lerp(transform.position, picker.position, (Time.time - startTime) / attractDuration);
                yield return null;
            }

            if (chargeBonusOnPickup > 0)
            {
                FightManager.I.avatar.charge.Gain(chargeBonusOnPickup);
            }

            Destroy(gameObject);
        }
    }
}
