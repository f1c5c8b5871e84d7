/*
 * Starts fights with an essence or modifier in play and checks what it does to the frog's Back
 * Scale 4 across hits and turns. SlashBackScale4 moves the avatar beside that scale, slashes once,
 * and returns the scale as a BeastBreakable so its essence effect can be read. Strong and weak
 * essences are compared through the strongEssence option.
 */
using System.Collections.Generic;
using System.Linq;
using BeastBreaker.Battle.Essences;
using BeastBreaker.Battle.TileModifiers;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Data;
using BeastBreaker.Example.Host;
using Xunit;

namespace BeastBreaker.Tests
{
    public class EssenceTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AcidEatsATouchedScaleAfterEachRegrowthAndGoesWhenItBreaks(bool strong)
        {
            var play = Play.Fight(WeaponType.Sword, options => options.strongEssence = strong);
            var scale = SlashBackScale4(play);
            Assert.IsType<AcidEssenceEffect>(scale.essenceEffect);

            play.Do("press 14");
            Assert.Contains("[Stamp] ACID", play.log);
            // After 'press 14', weak acid leaves the regrown scale at 1 and stays on it, while
            // strong acid takes it to 0 and is gone.
            Assert.Equal(strong ? 0 : 1, scale.entity.health.amount);
            Assert.Equal(!strong, scale.essenceEffect != null);
        }

        [Fact]
        public void StrongExplosiveBlastsThePartsAroundTheFirstHit()
        {
            var play = Play.Fight(WeaponType.Sword, options =>
            {
                options.essence = EssenceType.Explosive;
                options.strongEssence = true;
            });

            Assert.False(SlashBackScale4(play).entity.isAlive);
            Assert.Equal(10, Part(play, "Body Core").entity.health.amount);
            Assert.Equal(1, Part(play, "Back Scale 5").entity.health.amount);
        }

        [Fact]
        public void StrongPoisonKeepsTheScaleItBrokeFromRegrowing()
        {
            var play = Play.Fight(WeaponType.Sword, options =>
            {
                options.essence = EssenceType.Poison;
                options.strongEssence = true;
            });
            // The tile is first set to 1 health, so the single slash breaks it and the poison's
            // effect on regrowth can be seen.
            play.Do("key BackQuote", "click Set Beast Tile Health", "type 1", "clickat -165 -15");
            play.Do("click Set Beast Tile Health", "key BackQuote");

            var scale = SlashBackScale4(play);
            Assert.IsType<PoisonEssenceEffect>(scale.essenceEffect);
            play.Do("press 14");
            Assert.False(scale.entity.isAlive);
        }

        [Fact]
        public void CrackedAddsDamageToItsTileAndGoesWhenTheTileBreaks()
        {
            var play = Play.Fight(WeaponType.Bow);
            play.Do("key BackQuote", "click Move Avatar", "clickat -600 -500", "click Move Avatar", "key BackQuote");
            var scale = Part(play, "Back Scale 4");
            // Single expects exactly one tile modifier view on the canvas, the one that shows
            // Cracked.
            var crackedView = BattleScene.current.canvas.GetComponentsInChildren<TileModifierView>(true).Single();

            play.Do("press 11", "aim 48", "fire");
            Assert.Equal(2, scale.entity.health.amount);
            Assert.NotNull(scale.GetComponentInChildren<CrackedModifier>());
            Assert.True(crackedView.gameObject.activeSelf);

            var losses = new List<int>();
            // Each health change records its loss, so the second arrow's full damage can be read.
            scale.entity.health.onChangeAmount += record => losses.Add(record.startAmount - record.resultAmount);
            play.Do("aim 48", "fire");
            Assert.Contains("[Stamp] CRACKED", play.log);
            // The second arrow removes 2, the Cracked bonus included. The modifier and its view
            // are gone afterwards.
            Assert.Equal(2, losses[0]);
            Assert.Empty(play.beast.GetTileModifiers<CrackedModifier>());
            Assert.False(crackedView.gameObject.activeSelf);
        }

        // Moves the avatar beside the frog's Back Scale 4 and slashes at it once.
        private static BeastBreakable SlashBackScale4(Play play)
        {
            play.Do("key BackQuote", "click Move Avatar", "clickat -450 -300", "click Move Avatar", "key BackQuote",
                "press 10", "aim 45", "fire");
            return (BeastBreakable)Part(play, "Back Scale 4");
        }

        private static BeastPart Part(Play play, string name)
        {
            // Single, unlike First, also fails if two parts share a name.
            return play.beast.GetComponentsInChildren<BeastPart>(true).Single(part => part.name == name);
        }
    }
}
