// The example host's prefab builder for the spellbook's abilities (it plays the part of Unity's prefab assets). Six
// spells: the first two are always at hand (Arcane Bolt, Blink), the other four are two spreads of two (Trigon and
// Meteor, Mend and Focus) of which SpellbookViewController shows one each turn; Blink reshuffles it.
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Data.Equipment;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.Ability.Conditions;
using BeastBreaker.Player.Ability.Effects;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Shared;
using UnityEngine;

namespace BeastBreaker.Example
{
    public static partial class PlayerPrefabs
    {
        /// <summary>
        /// The Build calls run left to right and each takes the same kit, so all six spells draw
        /// their bolt, AoE and status prefabs from one shared set.
        /// </summary>
        private static Equipment BuildSpellbookEquipment(Kit kit)
        {
            // Blink shuffles the spread while it is being cast, so it must not be in a spread itself (index 0 or 1).
            return NewEquipment("Spellbook", BuildArcaneBolt(kit), BuildBlink(kit), BuildTrigon(kit),
                BuildMeteor(kit), BuildMend(kit), BuildFocus(kit));
        }

        private static PlayerAbility BuildArcaneBolt(Kit kit)
        {
            // Keep the texts in step with the values set below: the burst's 1 damage is
            // BurstDamage's baseDamage, and the Weakness line is the dealt-damage effect at the
            // end.
            SpellbookAbility ability = NewAbility<SpellbookAbility>("Spellbook", "Arcane Bolt",
                AbilityMovementType.Projectile, 10, 8, new Color(0.5f, 0.35f, 0.9f),
                "Damage builds up Weakness.",
                "A bolt flies [steps] steps, dealing [damage] damage to what it hits; at its first bounce it bursts " +
                "for 1 damage to each part in reach.");
            // One bolt with the None shape and zero angles; Trigon shows the two-bolt Cone form of
            // the same call.
            SetProjectiles(ability, kit.bolt, ProjectileRepeatMode.Fixed, 1, ProjectileAngleShape.None, 0f, 0f);
            // FirstBounce spawns the blast AoE only once, at the bolt's first bounce; Meteor uses
            // EveryBounce with the same AoE.
            SetAoe(ability, kit.blastAoe, AoeBehavior.FirstBounce);

            // A direct hit deals 2 and applies essence, while parts only inside the burst get just
            // the 1 damage below.
            GameObject onImpact = AddEvent<ProjectileImpactEvent>(ability, "OnImpact");
            AddEffect<DamageEffect>(onImpact, "Damage").baseDamage = 2;
            AddEffect<ApplyEssenceEffect>(onImpact, "Essence");

            GameObject onAoeOverlap = AddEvent<ProjectileAoeOverlapEvent>(ability, "OnAoeOverlap");
            AddEffect<DamageEffect>(onAoeOverlap, "BurstDamage").baseDamage = 1;

            // Weakness hangs off the dealt-damage event rather than the impact, so it follows
            // damage as the effect text says; Fixed mode adds buildupAmountFixed, here 1, each
            // time.
            GameObject onDealtDamage = AddEvent<DealtDamageEvent>(ability, "OnDealtDamage");
            BuildupConditionEffect weakness = AddEffect<BuildupConditionEffect>(onDealtDamage, "Weakness");
            weakness.conditionType = BeastConditionType.Weakness;
            weakness.amountMode = BuildupConditionEffect.AmountMode.Fixed;
            weakness.buildupAmountFixed = 1;

            return ability;
        }

        /// <summary>
        /// Blink sets no projectiles and no SetAoe behaviour: it moves the player, and its only AoE
        /// is the one spawned as the cast starts.
        /// </summary>
        private static PlayerAbility BuildBlink(Kit kit)
        {
            SpellbookAbility ability = NewAbility<SpellbookAbility>("Spellbook", "Blink", AbilityMovementType.Player,
                5, 2, new Color(0.3f, 0.6f, 0.9f),
                "Reshuffle your spread of spells. A burst around you deals 1 damage as you leave.",
                "Blink [steps] steps.");

            // Both start effects run as the cast begins, so the spread is reshuffled while Blink
            // is being cast and the burst appears where the player leaves.
            GameObject onStart = AddEvent<AbilityStartEvent>(ability, "OnStart");
            AddEffect<ShuffleSpellbookEffect>(onStart, "Shuffle");
            AddEffect<SpawnAoe>(onStart, "Burst").aoePrefab = kit.blastAoe;

            // The burst spawned by SpawnAoe deals its damage through the same AoE overlap event
            // that projectile AoEs use.
            GameObject onAoeOverlap = AddEvent<ProjectileAoeOverlapEvent>(ability, "OnAoeOverlap");
            AddEffect<DamageEffect>(onAoeOverlap, "BurstDamage").baseDamage = 1;

            return ability;
        }

        private static PlayerAbility BuildTrigon(Kit kit)
        {
            SpellbookAbility ability = NewAbility<SpellbookAbility>("Spellbook", "Trigon",
                AbilityMovementType.Projectile, 15, 5, new Color(0.9f, 0.8f, 0.3f),
                "Two bolts fly apart; where each stops, the triangle between you and them strikes.",
                "Each triangle deals [damage] damage to the parts inside it. Bolts fly [steps] steps.");
            // Two bolts fired with the Cone shape so they fly apart, where Arcane Bolt fires one
            // with None.
            SetProjectiles(ability, kit.bolt, ProjectileRepeatMode.Fixed, 2, ProjectileAngleShape.Cone, 50f, 0f);
            // EndOfMove spawns one trigonAoe where each bolt stops, so a full cast makes two
            // triangles.
            SetAoe(ability, kit.trigonAoe, AoeBehavior.EndOfMove);

            GameObject onAoeOverlap = AddEvent<ProjectileAoeOverlapEvent>(ability, "OnAoeOverlap");
            // Each triangle's overlap deals 2, so a part inside both triangles is struck by each
            // of them.
            AddEffect<DamageEffect>(onAoeOverlap, "Damage").baseDamage = 2;

            GameObject onAoeSpawn = AddEvent<ProjectileAoeSpawnEvent>(ability, "OnAoeSpawn");
            // SetupTrigonEffect runs for each trigon AoE as it spawns, once per bolt.
            AddEffect<SetupTrigonEffect>(onAoeSpawn, "Trigon");

            return ability;
        }

        private static PlayerAbility BuildMeteor(Kit kit)
        {
            SpellbookAbility ability = NewAbility<SpellbookAbility>("Spellbook", "Meteor",
                AbilityMovementType.Projectile, 20, 6, new Color(0.95f, 0.45f, 0.2f),
                "Each blast freezes time for a moment.",
                "A meteor flies [steps] steps and blasts at every bounce: [damage] damage, plus the beast's defense " +
                "less 2, to each part in reach.");
            SetProjectiles(ability, kit.bolt, ProjectileRepeatMode.Fixed, 1, ProjectileAngleShape.None, 0f, 0f);
            // EveryBounce blasts at each bounce, so a meteor that bounces three times blasts three
            // times and can strike one part repeatedly.
            SetAoe(ability, kit.blastAoe, AoeBehavior.EveryBounce);

            GameObject onAoeOverlap = AddEvent<ProjectileAoeOverlapEvent>(ability, "OnAoeOverlap");
            AddEffect<DamageEffect>(onAoeOverlap, "Damage").baseDamage = 1;
            // Blast damage is the sum of two effects: with a beast defense of 5, a part in reach
            // takes 1 from Damage and 5 - 2 = 3 from DefenseDamage, 4 in all.
            DamageByBeastStat byDefense = AddEffect<DamageByBeastStat>(onAoeOverlap, "DefenseDamage");
            byDefense.stat = BeastStat.Defense;
            byDefense.modifier = -2;

            GameObject onAoeSpawn = AddEvent<ProjectileAoeSpawnEvent>(ability, "OnAoeSpawn");
            // The freeze is tied to AoE spawn, so it happens once per blast, not once per part
            // hit.
            AddEffect<FreezeFrameEffect>(onAoeSpawn, "FreezeFrame").duration = 0.1f;

            return ability;
        }

        private static PlayerAbility BuildMend(Kit kit)
        {
            // Mend moves the player and fires no projectiles, so OnImpact below answers to what
            // the player runs into.
            SpellbookAbility ability = NewAbility<SpellbookAbility>("Spellbook", "Mend", AbilityMovementType.Player,
                10, 3, new Color(0.4f, 0.85f, 0.5f),
                "Heal 1 and be |S:Invulnerable| while you move. Afterwards gain 2 |S:Vigor|.",
                "Move [steps] steps, dealing [damage] damage to what you hit; a ward around you deals 1 damage to " +
                "each part it touches.");
            // Constant keeps the ward AoE active for the whole move, unlike the bounce and step
            // timings of the other spells.
            SetAoe(ability, kit.wardAoe, AoeBehavior.Constant);

            GameObject onImpact = AddEvent<ProjectileImpactEvent>(ability, "OnImpact");
            AddEffect<DamageEffect>(onImpact, "Damage").baseDamage = 1;

            GameObject onAoeOverlap = AddEvent<ProjectileAoeOverlapEvent>(ability, "OnAoeOverlap");
            AddEffect<DamageEffect>(onAoeOverlap, "WardDamage").baseDamage = 1;

            // The heal of 1 and Invulnerable with value 1 both come at cast start, before the
            // first step.
            GameObject onStart = AddEvent<AbilityStartEvent>(ability, "OnStart");
            AddEffect<GainHealthEffect>(onStart, "Heal").healthGain = 1;
            ApplyPlayerStatusEffect ward = AddEffect<ApplyPlayerStatusEffect>(onStart, "Invulnerable");
            ward.statusEffectPrefab = kit.statusEffects["Invulnerable"];
            ward.value = 1;

            GameObject onEnd = AddEvent<AbilityEndEvent>(ability, "OnEnd");
            // Removes the Invulnerable applied on start, found by the same "Invulnerable" key,
            // which limits it to the move; change both keys together.
            AddEffect<RemovePlayerStatusEffect>(onEnd, "EndInvulnerable").statusEffectPrefab =
                kit.statusEffects["Invulnerable"];
            // Vigor 2 is applied on end, after Invulnerable is removed, matching the text's
            // Afterwards.
            ApplyPlayerStatusEffect vigor = AddEffect<ApplyPlayerStatusEffect>(onEnd, "Vigor");
            vigor.statusEffectPrefab = kit.statusEffects["Vigor"];
            vigor.value = 2;

            return ability;
        }

        private static PlayerAbility BuildFocus(Kit kit)
        {
            SpellbookAbility ability = NewAbility<SpellbookAbility>("Spellbook", "Focus", AbilityMovementType.Player,
                10, 4, new Color(0.8f, 0.4f, 0.8f),
                "Afterwards gain |S:Concentration|: your next spell costs no charge. Hitting a core gives 1 |S:Strength|.",
                "Move [steps] steps, dealing [damage] damage to what you hit; every 2 steps a pulse deals 1 damage " +
                "to each part in reach.");
            // StepInterval with 2 spawns the blast AoE every second step of the move, the pulse of
            // the impact text.
            SetAoe(ability, kit.blastAoe, AoeBehavior.StepInterval, 2);

            GameObject onImpact = AddEvent<ProjectileImpactEvent>(ability, "OnImpact");
            AddEffect<DamageEffect>(onImpact, "Damage").baseDamage = 1;
            // Strength is found under the "IncreaseStrength" key, and ImpactCoreCondition limits
            // it to impacts on a core, so plain hits give only the 1 damage.
            ApplyPlayerStatusEffect strength = AddEffect<ApplyPlayerStatusEffect>(onImpact, "StrengthOnCore");
            strength.statusEffectPrefab = kit.statusEffects["IncreaseStrength"];
            strength.value = 1;
            AddCondition<ImpactCoreCondition>(strength);

            GameObject onEnd = AddEvent<AbilityEndEvent>(ability, "OnEnd");
            // Concentration is applied once the move ends, so it reaches a later spell, not Focus
            // itself.
            ApplyPlayerStatusEffect concentration = AddEffect<ApplyPlayerStatusEffect>(onEnd, "Concentration");
            concentration.statusEffectPrefab = kit.statusEffects["Concentration"];
            concentration.value = 1;

            GameObject onAoeOverlap = AddEvent<ProjectileAoeOverlapEvent>(ability, "OnAoeOverlap");
            AddEffect<DamageEffect>(onAoeOverlap, "PulseDamage").baseDamage = 1;

            return ability;
        }
    }
}
