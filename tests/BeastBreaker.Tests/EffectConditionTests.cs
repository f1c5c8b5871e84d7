/*
 * Builds a bare projectile carrying a DamageEffect with arena and core impact conditions, then
 * checks CheckConditions against two impact records under both condition modes.
 */
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.Ability.Conditions;
using BeastBreaker.Player.Ability.Effects;
using BeastBreaker.Records;
using UnityEngine;
using Xunit;

namespace BeastBreaker.Tests
{
    public class EffectConditionTests
    {
        [Fact]
        public void AllNeedsEveryConditionAndAnyNeedsOne()
        {
            EngineHost.Reset();
            var shot = new GameObject("Shot").AddComponent<Projectile>();
            var effect = shot.gameObject.AddComponent<DamageEffect>();
            shot.gameObject.AddComponent<ImpactArenaCondition>();
            shot.gameObject.AddComponent<ImpactCoreCondition>();
            effect.Initialize(null);

            // The wall hit meets only the arena condition, so All rejects it and Any accepts it,
            // while the miss meets neither.
            var wallHit = new ImpactRecord(shot, Vector2.zero, Vector2.right, Vector2.left, Vector2.left, 1, false, false) { didHitArena = true };
            var noHit = new ImpactRecord(shot, Vector2.zero, Vector2.right, Vector2.right, Vector2.zero, 0, false, false);

            effect.conditionMode = PlayerAbilityEffect.ConditionMode.All;
            Assert.False(effect.CheckConditions(new CheckConditionData(null, shot, wallHit)));

            effect.conditionMode = PlayerAbilityEffect.ConditionMode.Any;
            Assert.True(effect.CheckConditions(new CheckConditionData(null, shot, wallHit)));
            Assert.False(effect.CheckConditions(new CheckConditionData(null, shot, noHit)));
        }
    }
}
