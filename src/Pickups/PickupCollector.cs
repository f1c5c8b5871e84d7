/*
 * Collects pickups around an entity. On each physics step while enabled, it finds colliders on
 * pickupMask within pickupRadius steps, calls OnPickup on each Pickup found and raises
 * onPickupCollected. It starts disabled; for projectile entities it is switched on when the
 * projectile starts moving and off when it stops, so projectiles gather pickups only in flight.
 */
using System;
using UnityEngine;

namespace BeastBreaker.Pickups
{
    public class PickupCollector : MonoBehaviour
    {
        public float pickupRadius { get; set; } = 1;
        
        public LayerMask pickupMask;
        
        Entity entity;
        Collider2D[] overlap;

        public event Action<Pickup> onPickupCollected;
        
        /// <summary>
        /// The radius is counted in steps; pickupRadius 1 gives one stepSize in world units.
        /// </summary>
        public float worldRadius => pickupRadius * GameSettings.I.stepSize;

        void Awake()
        {
            entity = GetComponent<Entity>();
            if (entity.isProjectile)
            {
                entity.projectile.onStartMove += OnProjectileStartMove;
                entity.projectile.onEndMove += OnProjectileEndMove;
            }

            // Fixed buffer, so at most 10 colliders are seen per physics step.
            overlap = new Collider2D[10];
            enabled = false;
        }

        void OnDestroy()
        {
            if (entity.isProjectile)
            {
                entity.projectile.onStartMove -= OnProjectileStartMove;
                entity.projectile.onEndMove -= OnProjectileEndMove;
            }
        }

        void OnProjectileStartMove()
        {
            enabled = true;
        }
        
        void OnProjectileEndMove(Projectile projectile, MovePath path)
        {
            enabled = false;
        }
        
        void FixedUpdate()
        {
            int overlapCount = Physics2D.OverlapCircleNonAlloc(transform.position, worldRadius, overlap, pickupMask.value);
            if (overlapCount > 0)
            {
                for (int i = 0; i < overlapCount; i++)
                {
                    // DaggerPickup and ShardPickup turn off their collider in OnPickup, so they
                    // are not collected twice.
                    Pickup pickup = overlap[i].gameObject.GetComponent<Pickup>();
                    if (pickup != null)
                    {
                        pickup.OnPickup(entity);
                        onPickupCollected?.Invoke(pickup);
                    }
                }
            }
        }
    }
}
