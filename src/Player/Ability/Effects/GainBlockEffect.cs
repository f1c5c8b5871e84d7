using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Effects
{
	public class GainBlockEffect : PlayerAbilityEffect, IProjectileImpact, IDealtDamage, IProjectileAoeSpawn, IProjectileAoeOverlap, IAbilityStart
    {
        public int amount = 1;

        /// <summary>
        /// Block goes to the avatar's entity, scaled by hits, e.g. 2 hits with amount 3 gives 6; 0
        /// hits gives nothing.
        /// </summary>
        void Gain(int hits)
        {
            ability.targetAvatar.entity.block.Gain(hits * amount);
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            Gain(impact.numObjectsHit);
        }

        public async Task OnDealtDamage(Projectile projectile, ImpactRecord impact)
        {
            Gain(impact.numObjectsHit);
        }

        /// <summary>
        /// Area events count as one hit regardless of how many entities are caught.
        /// </summary>
        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            Gain(1);
        }

        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            Gain(1);
        }

        /// <summary>
        /// Grants amount once as the ability starts.
        /// </summary>
        public async Task OnAbilityStart()
        {
            Gain(1);
        }

        public override Variable GetVariable(string variableName)
        {
            if (variableName == "blockGain")
            {
                return new(amount, amount);
            }
            else
            {
                return base.GetVariable(variableName);
            }
        }
    }
}
