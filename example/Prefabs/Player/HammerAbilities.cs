// The example host's prefab builder for the hammer's abilities (it plays the part of Unity's prefab assets). Both are
// HammerAbilities: using one raises its combo and lowers the other's, and combo adds steps and damage. Smash: combo
// damage and damage to the tiles around; Quake: shatters through scales and quakes once more per combo where it stops.
using BeastBreaker.Data.Equipment;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.Ability.Conditions;
using BeastBreaker.Player.Ability.Effects;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Shared;
using UnityEngine;
using CompareOp = BeastBreaker.Player.Ability.PlayerAbilityEffectCondition.CompareOp;

namespace BeastBreaker.Example
{
    public static partial class PlayerPrefabs
    {
        /// <summary>
        /// Pairs Smash and Quake on the hammer equipment. Both are HammerAbility, whose combo feeds
        /// the combo damage and the combo-repeated quakes.
        /// </summary>
        private static Equipment BuildHammerEquipment(Kit kit)
        {
            return NewEquipment("Hammer", BuildSmash(kit), BuildQuake(kit));
        }

        private static PlayerAbility BuildSmash(Kit kit)
        {
            HammerAbility ability = NewAbility<HammerAbility>("Hammer", "Smash", AbilityMovementType.Player, 0, 4,
                new Color(0.75f, 0.5f, 0.25f),
                "Combo [combo]: +[extraSteps] steps. Damaging a core lowers the beast's defense by 1.",
                "Swing through [steps] steps: 1 damage plus your combo ([combo]) to what you hit, and 1 damage to " +
                "the tiles around a scale you hit.");
            // Both hammer abilities use an extraStepsMultiplier of 1 for the combo's extra steps.
            ability.extraStepsMultiplier = 1;

            GameObject onImpact = AddEvent<ProjectileImpactEvent>(ability, "OnImpact");
            // The combo damage and the flat 1 damage are separate effects on the same impact,
            // which gives the description's "1 damage plus your combo".
            AddEffect<HammerComboDamageEffect>(onImpact, "ComboDamage");
            AddEffect<DamageEffect>(onImpact, "Damage").baseDamage = 1;
            AddEffect<ApplyEssenceEffect>(onImpact, "Essence");
            DamageAdjacentTilesEffect adjacent = AddEffect<DamageAdjacentTilesEffect>(onImpact, "AroundScale");
            // Damage to the surrounding tiles is a fixed 1 each, with 0.05 s between hits, and
            // only when the impact is a scale.
            adjacent.damageType = DamageAdjacentTilesEffect.DamageType.Fixed;
            adjacent.baseDamage = 1;
            adjacent.pauseBetweenHits = 0.05f;
            AddCondition<ImpactScaleCondition>(adjacent);

            GameObject onDealtDamage = AddEvent<DealtDamageEvent>(ability, "OnDealtDamage");
            // The dealt-damage event lowers the beast's defense by 1, gated on a core impact.
            ModifyBeastStatEffect sunder = AddEffect<ModifyBeastStatEffect>(onDealtDamage, "SunderOnCore");
            sunder.stat = BeastStat.Defense;
            sunder.amount = -1;
            AddCondition<ImpactCoreCondition>(sunder);

            return ability;
        }

        private static PlayerAbility BuildQuake(Kit kit)
        {
            HammerAbility ability = NewAbility<HammerAbility>("Hammer", "Quake", AbilityMovementType.Player, 0, 3,
                new Color(0.55f, 0.4f, 0.25f),
                "Combo [combo]: +[extraSteps] steps. Each quake raises the beast's flee counter by 1. " +
                "Afterwards gain |S:Parry|.",
                "Move [steps] steps: 1 damage to what you hit, and up to 3 damage shattering through the scales " +
                "around a scale at your first bounce. Where you stop, quake once and then once per combo: 1 damage " +
                "plus the beast's strength to each part in reach.");
            ability.extraStepsMultiplier = 1;
            // The quake area (radius 220) spawns where the move ends.
            SetAoe(ability, kit.quakeAoe, AoeBehavior.EndOfMove);

            GameObject onImpact = AddEvent<ProjectileImpactEvent>(ability, "OnImpact");
            AddEffect<DamageEffect>(onImpact, "Damage").baseDamage = 1;
            // Shatter deals at most 3, moves only through scales, and pauses 0.05 s between hits.
            ShatterEffect shatter = AddEffect<ShatterEffect>(onImpact, "ShatterAtFirstBounce");
            shatter.maxDamage = 3;
            shatter.pauseBetweenHits = 0.05f;
            shatter.onlyScales = true;
            AddCondition<ImpactScaleCondition>(shatter);
            // With LessOrEqual and a threshold of 1, a bounce count of 0 or 1 passes and 2 fails.
            // This sits alongside the scale condition.
            BounceCountCondition firstBounce = AddCondition<BounceCountCondition>(shatter);
            firstBounce.comparison = CompareOp.LessOrEqual;
            firstBounce.threshold = 1;

            GameObject onEndMove = AddEvent<ProjectileEndMoveEvent>(ability, "OnEndMove");
            MultiAoeDamage aftershocks = AddEffect<MultiAoeDamage>(onEndMove, "Aftershocks");
            // The aftershocks repeat by the hammer combo, 0.1 s apart.
            aftershocks.repeatMode = MultiAoeDamage.RepeatMode.HammerCombo;
            aftershocks.delayBetweenHits = 0.1f;

            GameObject onAoeSpawn = AddEvent<ProjectileAoeSpawnEvent>(ability, "OnAoeSpawn");
            // Each quake spawn raises the rampage counter by 1 and shakes with kit.quakeShake at
            // magnitude 1, twice the Fire Bomb's 0.5.
            AddEffect<IncreaseRampageCounter>(onAoeSpawn, "Rampage").amount = 1;
            ShakeEffect shake = AddEffect<ShakeEffect>(onAoeSpawn, "Shake");
            shake.shake = kit.quakeShake;
            shake.magnitude = 1f;

            GameObject onAoeOverlap = AddEvent<ProjectileAoeOverlapEvent>(ability, "OnAoeOverlap");
            AddEffect<DamageEffect>(onAoeOverlap, "QuakeDamage").baseDamage = 1;
            // Each part in reach takes the flat 1 plus damage from the beast's Strength stat, with
            // a modifier of 0.
            DamageByBeastStat byStrength = AddEffect<DamageByBeastStat>(onAoeOverlap, "StrengthDamage");
            byStrength.stat = BeastStat.Strength;
            byStrength.modifier = 0;

            GameObject onEnd = AddEvent<AbilityEndEvent>(ability, "OnEnd");
            ApplyPlayerStatusEffect parry = AddEffect<ApplyPlayerStatusEffect>(onEnd, "Parry");
            // Parry is looked up by its kit key and applied with value 1 when the ability ends.
            parry.statusEffectPrefab = kit.statusEffects["Parry"];
            parry.value = 1;

            return ability;
        }
    }
}
