/*
 * When an entity stops moving inside the zone, it takes the zone's magnitude as damage, credited
 * to the first attacking entity or to none if the list is empty.
 */
using System.Threading.Tasks;
using BeastBreaker.Beasts;

namespace BeastBreaker.DamageZones
{
    public class AcidEffect : DamageZoneEffect
    {
        public override async Task OnEntityStopMove(Entity entity, BeastAttack attack, DamageZoneValue zoneValue)
        {
            await entity.Damage((int)zoneValue.magnitude, attack.attackingEntities.Count > 0 ? attack.attackingEntities[0] : null, null);
        }
    }
}
