// The example host's prefab builder for the sword and shield's abilities (it plays the part of Unity's prefab
// assets). Slash: the avatar runs and cuts, gaining charge; Shield Bash: spends that charge, builds and spends block.
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Data.Equipment;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.Ability.Conditions;
using BeastBreaker.Player.Ability.Effects;
using BeastBreaker.Player.Ability.Events;
using UnityEngine;
using ConditionMode = BeastBreaker.Player.Ability.PlayerAbilityEffect.ConditionMode;
using CompareOp = BeastBreaker.Player.Ability.PlayerAbilityEffectCondition.CompareOp;

namespace BeastBreaker.Example
{
    public static partial class PlayerPrefabs
    {
        /// <summary>
        /// Slash comes first and Shield Bash second in the Sword equipment's ability list.
        /// </summary>
        private static Equipment BuildSwordEquipment(Kit kit)
        {
            return NewEquipment("Sword", BuildSlash(kit), BuildShieldBash(kit));
        }

        private static PlayerAbility BuildSlash(Kit kit)
        {
            // The effect text's numbers are values set below, 5 on Charge and 1 on ActionOnCore;
            // change them together.
            SwordShieldAbility ability = NewAbility<SwordShieldAbility>("Sword", "Slash", AbilityMovementType.Player,
                0, 5, new Color(0.85f, 0.3f, 0.3f),
                "Gain 5 charge for each hit that deals damage, and 1 action when it damages a core. " +
                "Afterwards gain |S:Riposte|.",
                "Run [steps] steps, dealing [damage] damage to what you hit. Cores build up Stun.");

            GameObject onImpact = AddEvent<ProjectileImpactEvent>(ability, "OnImpact");
            AddEffect<DamageEffect>(onImpact, "Damage").baseDamage = 1;
            AddEffect<ApplyEssenceEffect>(onImpact, "Essence");
            // Stun builds by a fixed 1, only on impacts the core condition lets through.
            BuildupConditionEffect stun = AddEffect<BuildupConditionEffect>(onImpact, "StunOnCore");
            stun.conditionType = BeastConditionType.Stun;
            stun.amountMode = BuildupConditionEffect.AmountMode.Fixed;
            stun.buildupAmountFixed = 1;
            AddCondition<ImpactCoreCondition>(stun);
            // ConditionMode.Any makes the shake play when either of its two conditions holds, a
            // hit on a scale or on a core.
            ShakeEffect shake = AddEffect<ShakeEffect>(onImpact, "ShakeOnBeast", ConditionMode.Any);
            shake.shake = kit.hitShake;
            shake.magnitude = 1f;
            AddCondition<ImpactScaleCondition>(shake);
            AddCondition<ImpactCoreCondition>(shake);
            // The sound has no condition, so every impact plays it.
            AddEffect<PlaySoundEffect>(onImpact, "Sound").eventPath = "event:/Battle/Sword/Slash";

            // Each damaging hit gives 5 charge, a 0.05 freeze and particles; a hit on a core also
            // grants 1 action.
            GameObject onDealtDamage = AddEvent<DealtDamageEvent>(ability, "OnDealtDamage");
            AddEffect<GainChargeEffect>(onDealtDamage, "Charge").amount = 5;
            GainActionsEffect action = AddEffect<GainActionsEffect>(onDealtDamage, "ActionOnCore");
            action.amount = 1;
            AddCondition<ImpactCoreCondition>(action);
            AddEffect<FreezeFrameEffect>(onDealtDamage, "FreezeFrame").duration = 0.05f;
            AddEffect<SpawnParticlesEffect>(onDealtDamage, "Particles").particles = kit.hitParticles;

            GameObject onEnd = AddEvent<AbilityEndEvent>(ability, "OnEnd");
            ApplyPlayerStatusEffect riposte = AddEffect<ApplyPlayerStatusEffect>(onEnd, "Riposte");
            riposte.statusEffectPrefab = kit.statusEffects["Riposte"];
            // Riposte's Fixed mode gives the plain value 1 below, unlike Hardened, whose Block
            // mode takes the current block.
            riposte.valueMode = ApplyPlayerStatusEffect.ValueMode.Fixed;
            riposte.value = 1;

            return ability;
        }

        private static PlayerAbility BuildShieldBash(Kit kit)
        {
            SwordShieldAbility ability = NewAbility<SwordShieldAbility>("Sword", "Shield Bash", AbilityMovementType.Player,
                10, 3, new Color(0.3f, 0.45f, 0.85f),
                "Gain [blockGain] block first. Afterwards gain |S:Retaliate| and |S:Protection|.",
                "Bash [steps] steps: 1 damage, 2 more while you hold 2 or more block. A scale you hit takes 1 block; " +
                "a core you hit with block in hand gives |S:Hardened| equal to your block. Stops at a barrier.");

            // The 1 block comes at cast start, before any impact, which is the text's "first".
            GameObject onStart = AddEvent<AbilityStartEvent>(ability, "OnStart");
            AddEffect<GainBlockEffect>(onStart, "Block").amount = 1;

            GameObject onImpact = AddEvent<ProjectileImpactEvent>(ability, "OnImpact");
            AddEffect<DamageEffect>(onImpact, "Damage").baseDamage = 1;
            DamageEffect heavy = AddEffect<DamageEffect>(onImpact, "DamageWithBlock");
            heavy.baseDamage = 2;
            // The extra 2 needs block of 2 or more: holding 2 block, a hit deals 1 + 2 = 3;
            // holding 1, only the base 1.
            BlockAmountCondition twoBlock = AddCondition<BlockAmountCondition>(heavy);
            twoBlock.comparison = CompareOp.GreaterOrEqual;
            twoBlock.threshold = 2;
            AddEffect<ApplyEssenceEffect>(onImpact, "Essence");
            ApplyPlayerStatusEffect hardened = AddEffect<ApplyPlayerStatusEffect>(onImpact, "HardenedOnCore");
            hardened.statusEffectPrefab = kit.statusEffects["Hardened"];
            // Holding 3 block when hitting a core gives Hardened 3; its two conditions require at
            // least 1 block and a core impact.
            hardened.valueMode = ApplyPlayerStatusEffect.ValueMode.Block;
            BlockAmountCondition someBlock = AddCondition<BlockAmountCondition>(hardened);
            someBlock.comparison = CompareOp.GreaterOrEqual;
            someBlock.threshold = 1;
            AddCondition<ImpactCoreCondition>(hardened);
            // With consumeAll false only amount, 1 block, is spent per scale hit rather than the
            // whole block.
            ConsumeBlockEffect consume = AddEffect<ConsumeBlockEffect>(onImpact, "SpendBlockOnScale");
            consume.amount = 1;
            consume.consumeAll = false;
            AddCondition<ImpactScaleCondition>(consume);
            // The text's barrier is a part ImpactNonDamageableCondition accepts; hitting one ends
            // the bash's movement.
            StopMovingEffect stop = AddEffect<StopMovingEffect>(onImpact, "StopAtBarrier");
            AddCondition<ImpactNonDamageableCondition>(stop);

            GameObject onEnd = AddEvent<AbilityEndEvent>(ability, "OnEnd");
            // Retaliate and Protection are each applied with value 1 once the bash ends.
            ApplyPlayerStatusEffect retaliate = AddEffect<ApplyPlayerStatusEffect>(onEnd, "Retaliate");
            retaliate.statusEffectPrefab = kit.statusEffects["Retaliate"];
            retaliate.value = 1;
            ApplyPlayerStatusEffect protection = AddEffect<ApplyPlayerStatusEffect>(onEnd, "Protection");
            protection.statusEffectPrefab = kit.statusEffects["Protection"];
            protection.value = 1;

            return ability;
        }
    }
}
