/*
 * Ties a beast's scales, barriers and cores to a bone so they fall and return together. Die kills
 * every entity under the bone, removes its scales from the beast, hides its barriers and kills
 * each linked bone. It also removes the linked bones' cores from the beast's destroyed-core list.
 * Regenerate reverses the scale, barrier and core bookkeeping but neither revives entities nor
 * touches the linked bones' own state.
 */
using System.Collections.Generic;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Records;
using UnityEngine;
using Vo;

namespace BeastBreaker.Beasts
{
    /// <summary>
    /// If we look at a Beast as a skeleton, the BeastBones hold barriers, cores, and scales together.
    /// </summary>
    [SelectionBase]
    public class BeastBone : MonoBehaviour
    {
        [Tooltip("Bones that will die when this bone dies")] 
        public List<BeastBone> linkedBones;

        public bool isAlive => !didDie;
        public bool didDie { get; private set; }

        public void Die(DeathRecord record)
        {
            // Makes Die run at most once until Regenerate, which also ends the recursion when
            // linked bones link back to each other.
            if (didDie) return;
            didDie = true;
            var beast = GetComponentInParent<Beast>();
            
            //kill entities
            ExecuteOnChildComponents(this, (Entity entity) =>
            {
                // Each entity dies with the attacker and touch flag taken from the record that
                // killed the bone.
                entity.Die(record.attackingEntity, 
                    fromTouch: record.diedFromTouch, false, false);

                if (entity.TryGetComponent(out BeastScale scale))
                {
                    beast.RemoveScale(scale);
                }
            });

            //kill barriers
            ExecuteOnChildComponents(this, (BeastBarrier barrier) => 
            {
                barrier.Hide();
            });

            //kill any bone attached to us
            foreach (var otherBeastBone in linkedBones)
            {
                // The core removal below runs even when the linked bone was already dead and
                // returned early.
                otherBeastBone.Die(record);
                
                ExecuteOnChildComponents(otherBeastBone, (BeastCore core) => 
                {
                    beast.destroyedCores.Remove(core);
                });
            }
        }
        
        public void Regenerate()
        {
            // Only the flag and bookkeeping are reset here: child entities are not revived, and
            // linked bones stay dead.
            didDie = false;
            var beast = GetComponentInParent<Beast>();
            
            //restore scales
            ExecuteOnChildComponents(this, (Entity entity) =>
            {
                if (entity.TryGetComponent(out BeastScale scale))
                {
                    beast.allScales.Add(scale);
                    // Each scale under the bone goes back into both the beast's full list and its
                    // popped list.
                    beast.poppedScales.Add(scale);
                }
            });

            //restore barriers
            ExecuteOnChildComponents(this, (BeastBarrier barrier) => 
            {
                barrier.Show();
            });

            //mark the cores of linked bones as destroyed again
            foreach (var otherBeastBone in linkedBones)
            {
                ExecuteOnChildComponents(otherBeastBone, (BeastCore core) => 
                {
                    beast.destroyedCores.Add(core);
                });
            }
        }

        public void OnDrawGizmos()
        {
            Gizmos.color = Color.red.Alpha(0.25f);
            Gizmos.DrawWireSphere(transform.position, 25f);
        }

        /// <summary>
        /// GetComponentsInChildren includes the target's own object and, by default, skips inactive
        /// children.
        /// </summary>
        void ExecuteOnChildComponents<T>(MonoBehaviour target, System.Action<T> func) 
            where T : Component
        {
            foreach (var t in target.GetComponentsInChildren<T>())
            {
                func(t);
            }
        }
    }
}
