// The example host's prefab builder for the bow's abilities (it plays the part of Unity's prefab assets). Quick Shot:
// one arrow for one ammo, which speeds up, wraps around the arena and splinters; Volley: one arrow per ammo, all
// the ammo, cracking what they damage.
using System.Collections.Generic;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Data.Equipment;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.Ability.Conditions;
using BeastBreaker.Player.Ability.Effects;
using BeastBreaker.Player.Ability.Events;
using UnityEngine;
using CompareOp = BeastBreaker.Player.Ability.PlayerAbilityEffectCondition.CompareOp;

namespace BeastBreaker.Example
{
    public static partial class PlayerPrefabs
    {
        /// <summary>
        /// The bow's equipment lists Quick Shot first and Volley second, since NewEquipment adds
        /// each ability's AbilityData in the order it is given.
        /// </summary>
        private static Equipment BuildBowEquipment(Kit kit)
        {
            return NewEquipment("Bow", BuildQuickShot(kit), BuildVolley(kit));
        }

        private static PlayerAbility BuildQuickShot(Kit kit)
        {
            // The ability has no charge cost and a base of 8 steps. The description's [damage] is
            // read from the first event's first effect onward, so OnImpact is added as the first
            // event and Damage as its first effect.
            BowAbility ability = NewAbility<BowAbility>("Bow", "Quick Shot", AbilityMovementType.Projectile, 0, 8,
                new Color(0.35f, 0.7f, 0.3f),
                "Costs 1 ammo. Afterwards gain 1 |S:Launch|.",
                "Shoot an arrow [steps] steps: [damage] damage, and 1 more for every 4 steps flown when it hits a " +
                "scale. It speeds up after 3 steps, wraps around the arena's walls, and on a scale at its first " +
                "bounce splits into two |P:Splinters|.");
            // A fixed ammo cost of 1, matching the "Costs 1 ammo" in the description.
            ability.ammoCostType = BowAbility.AmmoCostType.Fixed;
            ability.baseAmmoCost = 1;
            // A single arrow: a fixed repeat of 1, with no cone and no delay.
            SetProjectiles(ability, kit.arrow, ProjectileRepeatMode.Fixed, 1, ProjectileAngleShape.None, 0f, 0f);

            GameObject onImpact = AddEvent<ProjectileImpactEvent>(ability, "OnImpact");
            AddEffect<DamageEffect>(onImpact, "Damage").baseDamage = 1;
            // With 4 steps per damage, an arrow that has flown 8 steps adds 2 damage, but only on
            // a scale, because of the condition below.
            DamageByDistanceEffect distance = AddEffect<DamageByDistanceEffect>(onImpact, "DistanceDamageOnScale");
            distance.stepsPerDamage = 4;
            AddCondition<ImpactScaleCondition>(distance);
            AddEffect<ApplyEssenceEffect>(onImpact, "Essence");
            // Wrapping only fires when the impact is with the arena itself, not with a beast part.
            WrapArenaEffect wrap = AddEffect<WrapArenaEffect>(onImpact, "WrapAtWall");
            AddCondition<ImpactArenaCondition>(wrap);

            // Only the arrow itself splits (its splinters carry another tag), on a scale, at its first bounce.
            SpawnProjectile split = AddEffect<SpawnProjectile>(onImpact, "Splinter");
            // The splinters get their own projectile data: two of them in a 40-degree cone, 3
            // steps each, shot with no delay.
            split.projectileData = new PlayerAbilityProjectile
            {
                prefab = kit.splinter,
                repeatMode = ProjectileRepeatMode.Fixed,
                repeatCount = 2,
                delayPerRepeat = 0f,
                angleShape = ProjectileAngleShape.Cone,
                angleBetweenProjectiles = 40f,
                isAoe = false,
                aoeData = new AoeData(null, AoeBehavior.None),
                doesModifyCollision = false,
                collisionModifier = new CollisionModifier { layers = new List<GameLayer>() },
                destroyWhenDone = true,
                baseSteps = 3,
                speedMultiplier = 1f,
                shootDelay = 0f,
                doesBounce = true
            };
            AddCondition<ProjectileTag>(split).tag = "Arrow";
            // The ability that the description's |P:Splinters| link names, at that address, for the nested popup.
            EngineHost.RegisterAsset("PlayerAbilities/Splinters", NewAbility<BowAbility>("Bow", "Splinters",
                AbilityMovementType.Projectile, 0, 3, new Color(0.45f, 0.75f, 0.35f), "",
                "Two splinters fly 3 steps, 40 degrees apart, hitting what they reach as the arrow does.").gameObject);
            // All three conditions on this effect must hold, because AddEffect defaults to
            // ConditionMode.All: the arrow tag, a scale impact and the bounce limit.
            AddCondition<ImpactScaleCondition>(split);
            BounceCountCondition firstBounce = AddCondition<BounceCountCondition>(split);
            // LessOrEqual 1 lets a bounce count of 0 or 1 through, while a second bounce fails.
            firstBounce.comparison = CompareOp.LessOrEqual;
            firstBounce.threshold = 1;

            GameObject onStep = AddEvent<ProjectileTakeStepEvent>(ability, "OnStep");
            GainSpeedEffect speed = AddEffect<GainSpeedEffect>(onStep, "SpeedUp");
            speed.speedIncrease = 1;
            // GreaterOrEqual 3 skips the first two step events, and from then on each step adds 1
            // speed.
            StepsTakenCondition afterThree = AddCondition<StepsTakenCondition>(speed);
            afterThree.comparison = CompareOp.GreaterOrEqual;
            afterThree.threshold = 3;

            GameObject onEnd = AddEvent<AbilityEndEvent>(ability, "OnEnd");
            ApplyPlayerStatusEffect launch = AddEffect<ApplyPlayerStatusEffect>(onEnd, "Launch");
            // The "IncreaseLaunch" entry must be in the kit's status effects before this builder
            // runs. Value 1 is the "gain 1 Launch" in the description.
            launch.statusEffectPrefab = kit.statusEffects["IncreaseLaunch"];
            launch.value = 1;

            return ability;
        }

        private static PlayerAbility BuildVolley(Kit kit)
        {
            BowAbility ability = NewAbility<BowAbility>("Bow", "Volley", AbilityMovementType.Projectile, 0, 6,
                new Color(0.25f, 0.55f, 0.25f),
                "Costs all your ammo: one arrow per ammo.",
                "Each arrow flies [steps] steps, deals [damage] damage and cracks what it damages. Scales build up " +
                "Slow; a core hit distracts the beast from one of its attacks.");
            // The All mode spends the whole ammo pool, so the base ammo cost is left at 0.
            ability.ammoCostType = BowAbility.AmmoCostType.All;
            ability.baseAmmoCost = 0;
            // WeaponResource takes the arrow count from the ammo rather than the repeat count of
            // 0. The arrows fan out 12 degrees apart and leave 0.05 seconds after one another.
            SetProjectiles(ability, kit.arrow, ProjectileRepeatMode.WeaponResource, 0, ProjectileAngleShape.Cone, 12f,
                0.05f);

            GameObject onImpact = AddEvent<ProjectileImpactEvent>(ability, "OnImpact");
            AddEffect<DamageEffect>(onImpact, "Damage").baseDamage = 1;
            BuildupConditionEffect slow = AddEffect<BuildupConditionEffect>(onImpact, "SlowOnScale");
            // Slow builds up by a level-relative amount of 7, and only on scale impacts.
            slow.conditionType = BeastConditionType.Slow;
            slow.amountMode = BuildupConditionEffect.AmountMode.LevelRelative;
            slow.buildupAmountRelative = 7f;
            AddCondition<ImpactScaleCondition>(slow);
            // Distraction only happens on a core impact.
            DistractBeastEffect distract = AddEffect<DistractBeastEffect>(onImpact, "DistractOnCore");
            AddCondition<ImpactCoreCondition>(distract);

            GameObject onDealtDamage = AddEvent<DealtDamageEvent>(ability, "OnDealtDamage");
            ApplyTileModifierEffect crack = AddEffect<ApplyTileModifierEffect>(onDealtDamage, "Crack");
            // The modifier is set through the serialized field named by the string, so that name
            // must match the field on ApplyTileModifierEffect.
            SetSerialized(crack, "tileModifierPrefab", kit.crackedModifier);

            return ability;
        }
    }
}
