/*
 * When its entity dies, drops a random number of pickup prefabs at the entity's position. Each one
 * gets a random rotation and then scatters outward in a random direction. SpawnPickups is static
 * and needs no instance.
 */
using Vo;
using UnityEngine;

namespace BeastBreaker.Pickups
{
    public class PickupDropper : MonoBehaviour
    {
        [RequireReference] public GameObject prefab;

        public IntRange amount = new IntRange(1, 1);
        public FloatRange angleRandomize = new FloatRange(0, 360);
        public FloatRange scatterDistance = new FloatRange(100, 200);

        Entity entity;

        void Awake()
        {
            entity = GetComponent<Entity>();
            entity.onDie += OnEntityDie;
        }

        void OnDestroy()
        {
            entity.onDie -= OnEntityDie;
        }
        
        void OnEntityDie(Records.DeathRecord record) => SpawnPickups(prefab, transform.position, amount, angleRandomize, scatterDistance);

        public static void SpawnPickups(GameObject prefab, Vector2 originPos, IntRange amount, FloatRange angleRandomize, FloatRange scatterDistance)
        {
            // Integer Random.Range excludes its upper bound, hence the + 1: IntRange(1, 3) yields
            // 1, 2 or 3.
            int n = Random.Range(amount.min, amount.max + 1);
            for (int i = 0; i < n; i++)
            {
                Vector2 direction = Random.insideUnitCircle.normalized;
                // A random unit direction times a distance taken from scatterDistance.
                Vector2 targetPos = originPos + direction * VoHelp.Range(scatterDistance);
                
                float angle = VoHelp.Range(angleRandomize);
                
                GameObject go = Instantiate(prefab, originPos, Quaternion.Euler(0, 0, angle));
                Pickup pickup = go.GetComponent<Pickup>();
                // MoveTo keeps the collider off until the pickup lands.
                pickup.MoveTo(targetPos);
            }
        }
    }
}
