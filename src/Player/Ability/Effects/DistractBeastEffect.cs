using BeastBreaker.Beasts;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Vo;

namespace BeastBreaker.Player.Ability.Effects
{
    public class DistractBeastEffect : PlayerAbilityEffect, IProjectileImpact, IProjectileAoeOverlap, IProjectileAoeSpawn
    {
        /// <summary>
        /// Cancels one randomly picked active beast attack each time it fires. It does nothing when
        /// no attack is active.
        /// </summary>
        async Task Distract()
        {
            var activeAttacks = FightManager.I.beast.GetAllAttacks().Where(x => x.isActive).ToArray();

            // Returning here means PickRandom is never called on an empty array.
            if(activeAttacks.Length == 0)
            {
                return;
            }

            var attack = activeAttacks.PickRandom();

            attack.Cancel();
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await Distract();
        }

        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            await Distract();
        }

        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            await Distract();
        }
    }
}
