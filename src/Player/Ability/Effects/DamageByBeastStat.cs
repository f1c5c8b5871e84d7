using BeastBreaker.Beasts;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using BeastBreaker.Shared;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Effects
{
	public class DamageByBeastStat : PlayerAbilityEffect, IProjectileImpact, IProjectileAoeOverlap, IProjectileAoeSpawn
    {
        public BeastStat stat;
        public int modifier;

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
                int amount = modifier;

                // Any stat not listed here leaves the amount at the modifier alone, plus strength
                // below.
                switch (stat)
                {
                    case BeastStat.Strength:
                        amount += (int)FightManager.I.beast.stats.strength;
                        break;
                    case BeastStat.Defense:
                        amount += (int)FightManager.I.beast.stats.defense;
                        break;
                    case BeastStat.Aggro:
                        amount += (int)FightManager.I.beast.stats.aggro;
                        break;
                    default:
                        break;
                }

                // The first value includes the avatar's strength and the second leaves it out. For
                // example, a modifier of 1 with beast strength 4 and avatar strength 2 gives 7 and
                // 5.
                return new(amount + ability.targetAvatar.strength.value, amount);
            }

            return base.GetVariable(variableName);
        }
    }
}
