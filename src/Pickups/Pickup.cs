/*
 * Base for collectable items. Subclasses define OnPickup, and MoveTo slides the item to a spot
 * with an ease-out tween, keeping its collider off on the way so it cannot be collected in flight.
 */
using DG.Tweening;
using Vo;
using UnityEngine;

namespace BeastBreaker.Pickups
{
    public abstract class Pickup : MonoBehaviour
    {
        public FloatRange moveDuration;

        public abstract void OnPickup(Entity entity);

        public async void MoveTo(Vector2 position)
        {
            Collider2D collider = GetComponent<Collider2D>();
            
            collider.enabled = false;

            await transform
                .DOMove(position, VoHelp.Range(moveDuration))
                .SetEase(Ease.OutQuart)
                .AsyncWaitForCompletion();
            
            collider.enabled = true;
        }
    }
}
