/*
 * Adds a status effect to the player avatar itself, not to any hit entity. It does this whenever
 * one of its six hooks fires: projectile impact, AOE overlap, dealt damage, AOE spawn, ability
 * start or ability end. The hooks ignore their arguments and all call Apply, which takes the
 * status value from a fixed number, the avatar's current block or one of the current beast's
 * stats.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using BeastBreaker.Battle;
using BeastBreaker.Shared;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;

namespace BeastBreaker.Player.Ability.Effects
{
    public class ApplyPlayerStatusEffect : PlayerAbilityEffect, IProjectileImpact, IDealtDamage, IProjectileAoeOverlap, IProjectileAoeSpawn, IAbilityStart, IAbilityEnd
    {
        public enum ValueMode
        {
            Fixed,
            Block,
            BeastStat
        }

        [ShowIfEnum("valueMode", "Fixed")] public int value = 1;
        public StatusEffects.StatusEffect statusEffectPrefab;
        public ValueMode valueMode;
        [ShowIfEnum("valueMode", "BeastStat")] public BeastStat stat;

        /// <summary>
        /// Apply contains no await, so each hook completes synchronously once the status is added.
        /// </summary>
        private async Task Apply()
        {
            // Stays 0 for any mode or stat the switches below don't handle, and the status effect
            // is then still added with a value of 0.
            int value = 0;
            switch (this.valueMode)
            {
                case ValueMode.Fixed:
                    value = this.value;
                    break;
                case ValueMode.Block:
                    // Block is read at the moment the hook fires, so the value follows whatever
                    // block the avatar holds right then.
                    value = ability.targetAvatar.entity.block.amount;
                    break;
                case ValueMode.BeastStat:
                    // Only Strength, Defense and Aggro are handled; each is read from the current
                    // fight's beast and converted with an int cast.
                    switch (this.stat)
                    {
                        case BeastStat.Strength:
                            value = (int)FightManager.I.beast.stats.strength;
                            break;
                        case BeastStat.Defense:
                            value = (int)FightManager.I.beast.stats.defense;
                            break;
                        case BeastStat.Aggro:
                            value = (int)FightManager.I.beast.stats.aggro;
                            break;
                    }
                    break;
            }

            // Always the player's own avatar, whatever entities the triggering projectile hit.
            this.ability.targetAvatar.AddStatusEffect(this.statusEffectPrefab, value);
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await this.Apply();
        }
        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            await this.Apply();
        }
        public async Task OnDealtDamage(Projectile projectile, ImpactRecord impact)
        {
            await this.Apply();
        }
        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            await this.Apply();
        }
        public async Task OnAbilityStart()
        {
            await this.Apply();
        }
        public async Task OnAbilityEnd()
        {
            await this.Apply();
        }
    }
}
