/*
 * Checks that Test Setup, through Play.Fight, starts a fight with the chosen bow and its two
 * abilities. It also checks a level 7 beast, the avatar in bounds holding an essence, and the
 * avatar-turn phase in the log.
 */
using BeastBreaker.Arenas;
using BeastBreaker.Data;
using BeastBreaker.Example.Host;
using Xunit;

namespace BeastBreaker.Tests
{
    public class FightTests
    {
        [Fact]
        public void TestSetupStartsAFightWithTheChosenWeapon()
        {
            var play = Play.Fight(WeaponType.Bow);

            Assert.Same(BattleScene.current.bow, play.avatar.weapon);
            Assert.Equal(2, play.avatar.weapon.playerAbilities.Count);
            Assert.Equal(7, play.beast.stats.level);
            Assert.True(play.fight.arena.IsPointInArea(play.avatar.transform.position, ArenaArea.InBounds));
            Assert.NotNull(play.avatar.essence);
            Assert.Contains("Phase: Resolve Avatar Turn", play.log);
        }
    }
}
