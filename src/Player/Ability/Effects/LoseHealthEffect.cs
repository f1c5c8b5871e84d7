using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Effects
{
    public class LoseHealthEffect : PlayerAbilityEffect, IProjectileImpact, IAbilityStart
    {
        public int healthLoss = 1;
        public bool ignoreBlock;

        /// <summary>
        /// Damage always lands on the ability's own avatar; ignoreBlock decides whether its block
        /// is skipped.
        /// </summary>
        async Task Damage(Entity target, IDamageDealer source)
        {
            await target.Damage(healthLoss, source, null, ignoreBlock);
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await Damage(ability.targetAvatar.entity, projectile.entity);
        }

        /// <summary>
        /// At ability start the avatar counts as its own damage source.
        /// </summary>
        public async Task OnAbilityStart()
        {
            await Damage(ability.targetAvatar.entity, ability.targetAvatar.entity);
        }
    }
}
