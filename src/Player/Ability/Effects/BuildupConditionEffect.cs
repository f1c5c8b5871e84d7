/*
 * Adds buildup of one condition type to the current fight's beast whenever a projectile deals
 * damage, impacts, spawns an AOE or overlaps one. The hooks read none of their arguments, so the
 * beast receives the buildup whenever a hook runs, whatever entities were involved. The amount is
 * either a fixed number or the beast's level scaled by a factor.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Battle;
using BeastBreaker.Beasts.Parts;
using UnityEngine;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using System;

namespace BeastBreaker.Player.Ability.Effects
{
    public class BuildupConditionEffect : PlayerAbilityEffect, IDealtDamage, IProjectileImpact, IProjectileAoeSpawn, IProjectileAoeOverlap
    {
        public enum AmountMode
        {
            Fixed,
            LevelRelative
        }

        public BeastConditionType conditionType;
        public AmountMode amountMode;
        [ShowIfEnum("amountMode", "Fixed")] public int buildupAmountFixed = 1;
        [ShowIfEnum("amountMode", "LevelRelative")] public float buildupAmountRelative = 1f;

        // METHODS

        private async Task AddCondition()
        {
            // Stays 0 if the mode is not one of the two cases handled below.
            int amount = 0;
            switch (this.amountMode)
            {
                case AmountMode.Fixed:
                    amount = this.buildupAmountFixed;
                    break;
                case AmountMode.LevelRelative:
                    // Level divided by the factor, rounded down: level 7 with factor 2 gives 3,
                    // factor 0.5 gives 14, and a factor larger than the level gives 0.
                    amount = Mathf.FloorToInt(FightManager.I.beast.stats.level / this.buildupAmountRelative);
                    break;
            }

            // Awaited, so the hook finishes only after the beast has processed the buildup.
            await FightManager.I.beast.AddConditionBuildup(this.conditionType, amount);
        }

        // INTERFACE

        public async Task OnDealtDamage(Projectile projectile, ImpactRecord impact)
        {
            await this.AddCondition();
        }

        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            await this.AddCondition();
        }

        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            await this.AddCondition();
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await this.AddCondition();
        }
    }
}
