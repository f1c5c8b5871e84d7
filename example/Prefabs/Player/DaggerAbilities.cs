// The example host's prefab builder for the daggers' abilities (it plays the part of Unity's prefab assets). Throw
// Dagger: one of the daggers in hand, which sticks where it hits and is picked up again; Shadow Step: the avatar
// dashes through barriers for charge and health, and blasts where it stops.
using System.Collections.Generic;
using BeastBreaker.Data.Equipment;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.Ability.Conditions;
using BeastBreaker.Player.Ability.Effects;
using BeastBreaker.Player.Ability.Events;
using UnityEngine;
using Vo;
using ConditionMode = BeastBreaker.Player.Ability.PlayerAbilityEffect.ConditionMode;

namespace BeastBreaker.Example
{
    public static partial class PlayerPrefabs
    {
        /// <summary>
        /// Pairs Throw Dagger and Shadow Step on the dagger equipment. Both read prefabs from the
        /// kit, so the projectiles, areas and status effects must be built before this runs.
        /// </summary>
        private static Equipment BuildDaggerEquipment(Kit kit)
        {
            return NewEquipment("Dagger", BuildThrowDagger(kit), BuildShadowStep(kit));
        }

        private static PlayerAbility BuildThrowDagger(Kit kit)
        {
            DaggerAbility ability = NewAbility<DaggerAbility>("Dagger", "Throw Dagger", AbilityMovementType.Projectile,
                0, 7, new Color(0.55f, 0.55f, 0.65f),
                "Uses one of your daggers in hand. Gain 5 charge when it deals damage. Pick a thrown dagger up " +
                "again by moving over it: +1 dagger, +10 charge.",
                "Throw a dagger [steps] steps: [damage] damage; it stops at the first thing it hits and sticks in " +
                "a scale or core. Scales it hits drop shards.");
            // Shadow Step sets baseCount to 0, while Throw Dagger starts at 3. The description
            // says each throw uses one dagger in hand.
            ability.baseCount = 3;
            ability.usesAllCount = false;
            // The dagger projectile comes from kit.dagger, which already carries the DaggerPickup
            // components, as one fixed shot with no spread.
            SetProjectiles(ability, kit.dagger, ProjectileRepeatMode.Fixed, 1, ProjectileAngleShape.None, 0f, 0f);
            // The dagger stops on its first impact and stays in the arena as a pickup.
            ability.projectileData.doesBounce = false;
            // With destroyWhenDone off, the projectile object stays after its move. That object is
            // the pickup the avatar walks over to collect.
            ability.projectileData.destroyWhenDone = false;

            GameObject onImpact = AddEvent<ProjectileImpactEvent>(ability, "OnImpact");
            // Impact deals 2 damage and applies the avatar's essence, whatever the target.
            AddEffect<DamageEffect>(onImpact, "Damage").baseDamage = 2;
            AddEffect<ApplyEssenceEffect>(onImpact, "Essence");
            // With ConditionMode.Any, either a scale or a core impact is enough for the dagger to
            // stick.
            StickToPartEffect stick = AddEffect<StickToPartEffect>(onImpact, "StickInPart", ConditionMode.Any);
            AddCondition<ImpactScaleCondition>(stick);
            AddCondition<ImpactCoreCondition>(stick);
            // The scavenge effect has only the scale condition, so only scale hits drop shards.
            ScavengeEffect scavenge = AddEffect<ScavengeEffect>(onImpact, "ShardsFromScale");
            scavenge.lootPrefab = kit.shardPickup;
            // It drops 1 to 2 shards, each thrown at a random angle over the full circle, 100 to
            // 200 units away.
            scavenge.amount = new IntRange(1, 2);
            scavenge.angleRandomize = new FloatRange(0f, 360f);
            scavenge.scatterDistance = new FloatRange(100f, 200f);
            AddCondition<ImpactScaleCondition>(scavenge);

            GameObject onDealtDamage = AddEvent<DealtDamageEvent>(ability, "OnDealtDamage");
            // The charge comes from the dealt-damage event, so an impact that deals no damage
            // gives no charge.
            AddEffect<GainChargeEffect>(onDealtDamage, "Charge").amount = 5;

            return ability;
        }

        private static PlayerAbility BuildShadowStep(Kit kit)
        {
            // The movement type is Player, so the avatar itself moves rather than a thrown
            // projectile.
            DaggerAbility ability = NewAbility<DaggerAbility>("Dagger", "Shadow Step", AbilityMovementType.Player,
                20, 6, new Color(0.35f, 0.25f, 0.5f),
                "Lose 1 health first. Afterwards gain 1 |S:Haste|.",
                "Dash [steps] steps through barriers. A scale you hit loses [percent]% of its health, and everything " +
                "you hit takes 1 damage; hitting a core heals you 1. Where you stop, a blast deals 1 damage.");
            ability.baseCount = 0;
            // The modifier only applies with doesModifyCollision on. It removes collision with
            // BeastBarrier at priority 1, which is how the dash passes through barriers.
            ability.projectileData.doesModifyCollision = true;
            ability.projectileData.collisionModifier = new CollisionModifier
            {
                type = CollisionModifier.Type.Remove,
                priority = 1,
                layers = new List<GameLayer> { GameLayer.BeastBarrier }
            };

            GameObject onImpact = AddEvent<ProjectileImpactEvent>(ability, "OnImpact");
            // A scale hit loses half its health through percent 0.5.
            DamageByHealthPercentEffect percent = AddEffect<DamageByHealthPercentEffect>(onImpact, "HalveScale");
            percent.percent = 0.5f;
            AddCondition<ImpactScaleCondition>(percent);
            AddEffect<DamageEffect>(onImpact, "Damage").baseDamage = 1;
            // Every hit takes the flat 1 damage above. Healing 1 happens only when the impact is a
            // core.
            GainHealthEffect heal = AddEffect<GainHealthEffect>(onImpact, "HealOnCore");
            heal.healthGain = 1;
            AddCondition<ImpactCoreCondition>(heal);

            GameObject onEndMove = AddEvent<ProjectileEndMoveEvent>(ability, "OnEndMove");
            // The blast comes from kit.blastAoe (radius 150). Each part it reaches fires
            // OnAoeOverlap below.
            AddEffect<SpawnAoe>(onEndMove, "Blast").aoePrefab = kit.blastAoe;

            GameObject onAoeOverlap = AddEvent<ProjectileAoeOverlapEvent>(ability, "OnAoeOverlap");
            AddEffect<DamageEffect>(onAoeOverlap, "BlastDamage").baseDamage = 1;
            AddEffect<FreezeFrameEffect>(onAoeOverlap, "FreezeFrame").duration = 0.05f;

            GameObject onStart = AddEvent<AbilityStartEvent>(ability, "OnStart");
            LoseHealthEffect bloodPrice = AddEffect<LoseHealthEffect>(onStart, "BloodPrice");
            bloodPrice.healthLoss = 1;
            // With ignoreBlock false, block is not bypassed for this health loss.
            bloodPrice.ignoreBlock = false;

            GameObject onEnd = AddEvent<AbilityEndEvent>(ability, "OnEnd");
            ApplyPlayerStatusEffect haste = AddEffect<ApplyPlayerStatusEffect>(onEnd, "Haste");
            // The key must be the kit name "IncreaseHaste", not the shown name "Haste".
            haste.statusEffectPrefab = kit.statusEffects["IncreaseHaste"];
            haste.value = 1;

            return ability;
        }
    }
}
