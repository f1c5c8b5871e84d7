using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Effects
{
	public class DamageEffect : PlayerAbilityEffect, IProjectileImpact, IProjectileAoeOverlap, IProjectileAoeSpawn
    {
        public int baseDamage = 1;

        /// <summary>
        /// The amount is read again at each event, so strength changes take effect on the next hit.
        /// </summary>
        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await DealDamage((int)GetVariable("damage"), projectile, impact, impact.hitEntities);
        }

        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            await DealDamage((int)GetVariable("damage"), projectile, null, hitEntities);
        }

        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            await DealDamage((int)GetVariable("damage"), projectile, null, aoe.entities);
        }

        public override Variable GetVariable(string variableName)
        {
            if(variableName == "damage")
            {
                // baseDamage plus the avatar's strength, e.g. 1 + 2 = 3.
                return new(baseDamage + ability.targetAvatar.strength.value, baseDamage);
            }

            return base.GetVariable(variableName);
        }
    }
}
