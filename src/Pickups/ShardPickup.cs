/*
 * Shard pickup: its sprites tween in from white when it spawns. When collected, it flies to the
 * collector, flashes white, then fades out while doubling in size, and is destroyed once the scale
 * tween completes.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace BeastBreaker.Pickups
{
    public class ShardPickup : Pickup
    {
        public float fadeOutDuration = 0.4f;

        [Tooltip("Distance from the avatar the pickup is actually collected")]
        public float collectRadius = 10f;
        [Tooltip("The time it takes for this object to reach the avatar once picked up")]
        public float attractDuration = 0.4f;

        SpriteRenderer[] sprites;
        Transform picker;

        void Awake()
        {
            sprites = GetComponentsInChildren<SpriteRenderer>();

            foreach (SpriteRenderer sprite in sprites)
            {
                // From() makes white the starting colour, so each sprite tweens back to its own
                // colour over 0.5 s.
                sprite.DOColor(Color.white, 0.5f).From();
            }
        }

        public override void OnPickup(Entity entity)
        {
            Debug.Log("Shard collected!");
            picker = entity.transform;
            // Collider off so the shard is not collected again during the flight.
            GetComponent<Collider2D>().enabled = false;
            StartCoroutine(PickupCo());
        }

        IEnumerator PickupCo()
        {
            float startTime = Time.time;

            while (Vector2.Distance(picker.position, transform.position) > collectRadius)
            {
                transform.position = Vector2.Lerp(transform.position, picker.position, (Time.time - startTime) / attractDuration);
                yield return null;
            }

            foreach(SpriteRenderer sprite in sprites) 
            {
                sprite.color = Color.white;
                sprite.DOFade(0, fadeOutDuration);
            }
            // Fade and scale share fadeOutDuration, so waiting on the scale also covers the fade.
            yield return transform.DOScale(transform.localScale * 2, fadeOutDuration).WaitForCompletion();
            Destroy(gameObject);
        }
    }
}
