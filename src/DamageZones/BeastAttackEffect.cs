/*
 * When an attack triggers, activates the attack's object and damages every overlapping entity by
 * the zone magnitude. It then shakes the camera if a shake is set and deactivates the object
 * again.
 */
using System.Threading.Tasks;
using BeastBreaker.Beasts;
using UnityEngine;

namespace BeastBreaker.DamageZones
{
    public class BeastAttackEffect : DamageZoneEffect
    {
        public override async Task OnTriggerAttack(BeastAttack attack, DamageZoneValue zoneValue)
        {
            attack.gameObject.SetActive(true);

            // Each Damage call is awaited before the next starts, so hits land one at a time while
            // the object stays active.
            foreach (var entity in attack.overlappingEntities)
            {
                await entity.Damage((int)zoneValue.magnitude, attack.attackingEntities.Count > 0 ? attack.attackingEntities[0] : null, null);
            }
            
            if (attack.attackShake != null)
            {
                WorldCamera.I.shaker.Shake(attack.attackShake);
            }

            attack.gameObject.SetActive(false);
        }
    }
}
