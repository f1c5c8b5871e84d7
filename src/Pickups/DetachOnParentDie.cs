/*
 * Unparents this object when the entity it is attached to dies, so it no longer follows that
 * entity.
 */
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Pickups
{
    public class DetachOnParentDie : MonoBehaviour
    {
        Entity parent;

        public void OnAttachToObject(Entity obj)
        {
            parent = obj;
            parent.onDie += OnParentDied;
        }

        void OnParentDied(DeathRecord record)
        {
            // Unsubscribing first makes the handler run only once.
            parent.onDie -= OnParentDied;
            transform.SetParent(null);
        }
    }
}
