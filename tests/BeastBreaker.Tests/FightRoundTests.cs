/*
 * Drives whole fights through the Play helper, which opens the battle scene with the given options
 * and feeds it typed commands. It then checks the FightManager, avatar and beast state and the
 * captured log. Each test builds its own Play, so a fight's starting state comes only from the
 * options passed to Play.Open or Play.Fight. As the assertions show, each "press 14" here runs the
 * fight on by one full turn. The helpers at the end set a beast condition through the command
 * buttons and probe for colliders under the avatar.
 */
using System.Linq;
using BeastBreaker.Data;
using BeastBreaker.Example.Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vo;
using Xunit;

namespace BeastBreaker.Tests
{
    public class FightRoundTests
    {
        /// <summary>
        /// The options set before the scene opens decide the starting kit. With playerStarted and
        /// strongEssence set, the avatar has the bow, Strong Poison and a charge of 10. With only
        /// battleSetup set, it falls back to the sword, Acid and a charge of 0.
        /// </summary>
        [Fact]
        public void SceneDataStartsTheFightWithTheSavedWeaponEssenceConsumablesAndChargeBonus()
        {
            var play = Play.Open(options =>
            {
                options.battleSetup = true;
                options.weapon = WeaponType.Bow;
                options.essence = EssenceType.Poison;
                options.strongEssence = true;
                options.playerStarted = true;
            });

            Assert.Same(BattleScene.current.bow, play.avatar.weapon);
            Assert.Equal("Strong Poison", play.avatar.essence.displayName);
            Assert.Equal(10, play.avatar.charge.amount);
            // The "show" command writes the consumables into the log, and the Fire Bomb is listed
            // with both of its 2 uses left.
            Assert.Contains("consumable FireBomb: uses 2/2", play.Do("show").log);

            // A new Play resets the engine and rebuilds the scene, so this run does not inherit
            // the bow or the charge from the first one.
            var unprovoked = Play.Open(options => options.battleSetup = true);

            Assert.Same(BattleScene.current.sword, unprovoked.avatar.weapon);
            Assert.Equal("Acid", unprovoked.avatar.essence.displayName);
            Assert.Equal(0, unprovoked.avatar.charge.amount);
        }

        [Fact]
        public void RoundsRunUntilEveryVitalDiesThenTheStatsShowAndTheWinSceneLoads()
        {
            // No example part answers its turn: here the Toe Scale's turn end spawns an entity as the team's turn runs.
            var play = Play.Fight(WeaponType.Sword);
            // The handler adds an Entity while the team's turn is still being worked through. The
            // round must still finish, counting one full turn, and must log no Exception.
            play.beast.GetComponentsInChildren<Entity>().First(part => part.name == "Toe Scale").onTurnEnd +=
                () => new GameObject("Spawned").AddComponent<Entity>();
            play.Do("press 14");
            Assert.Equal(1, play.fight.fullTurnCount);
            Assert.DoesNotContain("Exception", play.log);

            // The frog's leg core, then its body core.
            play.Do("key BackQuote", "click Kill Beast Tile", "clickat 0 -330");
            // Killing only the leg core leaves another vital alive, so no end condition is set
            // yet.
            Assert.Equal(EndCondition.NONE, play.fight.endCondition);

            // The body core dies by click, and the next "press 14" runs the round in which the win
            // is found.
            play.Do("clickat 0 80", "press 14");

            Assert.Equal(EndCondition.PLAYER_WIN, play.fight.endCondition);
            // The end-of-fight stats count both killed cores, and a win then loads the scene named
            // Win.
            Assert.Contains("Stat Cores destroyed: 2", play.log);
            Assert.Equal("Win", SceneManager.GetActiveScene().name);

            // A round that throws ends the fight loop: it is not restarted (a repeated failure spun forever).
            var failing = Play.Fight(WeaponType.Sword);
            bool thrown = false;
            // The handler throws only on its first call; the thrown flag keeps later calls quiet.
            // A restarted loop would therefore run normally and raise the turn count, instead of
            // failing again.
            failing.fight.onRoundStart += () =>
            {
                if (thrown) return;
                thrown = true;
                throw new System.InvalidOperationException("round");
            };
            // The second press must not start another round, so the log ends in the END phase and
            // the full turn count stays at 1.
            failing.Do("press 14", "press 14");
            Assert.Contains("Phase: END", failing.log);
            Assert.Equal(1, failing.fight.fullTurnCount);
        }

        [Fact]
        public void ThePlayerChoosesAnAffordableAbilityAimsFiresCancelsAndEndsTheTurn()
        {
            // After "press 11" the avatar is not aiming. By contrast, "press 10" starts aiming and
            // "press 3" cancels it.
            var play = Play.Fight(WeaponType.Sword, options => options.beast = "1").Do("aim 21", "press 11");
            Assert.False(play.avatar.isAiming);

            play.Do("press 10");
            Assert.True(play.avatar.isAiming);
            play.Do("press 3");
            Assert.False(play.avatar.isAiming);

            Vector3 start = play.avatar.transform.position;
            // Firing Slash spends one action, leaving 1, and carries the avatar along with the
            // shot.
            play.Do("click Slash", "aim 21", "fire");
            Assert.Equal(1, play.avatar.actions.amount);
            Assert.NotEqual(start, play.avatar.transform.position);

            // End Turn completes the first full turn, and the following "press 14" completes the
            // second.
            play.Do("click End Turn");
            Assert.Equal(1, play.fight.fullTurnCount);
            play.Do("press 14");
            Assert.Equal(2, play.fight.fullTurnCount);
        }

        [Fact]
        public void AShotMovesStepByStepAndBouncesOffATileInOneOf32DirectionsDamagingIt()
        {
            var play = Play.Fight(WeaponType.Sword);
            Vector3 start = play.avatar.transform.position;
            Projectile shot = play.avatar.projectile;

            // At angle 21 the shot takes 5 steps with no impact, and the avatar ends 495 to 505
            // units from its start, about 100 per step.
            play.Do("press 10", "aim 21", "fire");
            Assert.Equal(5, shot.stepsMoved);
            Assert.Empty(shot.movePath.impacts);
            Assert.InRange(Vector3.Distance(start, play.avatar.transform.position), 495f, 505f);
            // After the move, the view's root scale in x must lie between 0.2 and 1.8.
            Assert.InRange(play.avatar.GetComponent<BeastBreaker.Player.AvatarView>().root1.localScale.x, 0.2f, 1.8f);

            play.Do("aim 42", "fire");
            var bounce = shot.movePath.impacts.First(impact => impact.isBounce);
            // The bounce angle divided by 360 / NUM_SNAP_DIRECTIONS must come out whole to two
            // decimals. With 32 directions each step is 11.25°, so 45° gives 4.00 and passes,
            // while 50° gives 4.44 and fails.
            float steps = bounce.postImpactDir.GetAngle() / (360f / GameManager.NUM_SNAP_DIRECTIONS);
            Assert.Equal(Mathf.Round(steps), steps, 2);
            Assert.True(bounce.canDoDamage);
            // The bounce hit exactly one entity, the tile, and left its health below max.
            Entity tile = bounce.hitEntities.Single();
            Assert.True(tile.health.amount < tile.health.max);
            // The avatar's own health also ends below its max after this shot.
            Assert.True(play.avatar.entity.health.amount < play.avatar.entity.health.max);
        }

        [Fact]
        public void ADashPassesThroughABarrierHittingItAndBouncesOffTheScaleBehind()
        {
            // Shadow Step, straight down from above the frog's brow barrier.
            var play = Play.Fight(WeaponType.Dagger)
                .Do("key BackQuote", "click Move Avatar", "clickat -170 800", "key BackQuote", "press 11", "aim 270", "fire");

            var impacts = play.avatar.projectile.movePath.impacts;
            // The dash records a pierce through a beast barrier and a bounce off a beast scale, in
            // the same move path.
            Assert.Contains(impacts, impact => impact.isPierce && impact.hitEntities.Any(entity => entity.isBeastBarrier));
            Assert.Contains(impacts, impact => impact.isBounce && impact.hitEntities.Any(entity => entity.isBeastScale));
            // Starting from y 800, the avatar ends below y 400, beyond the barrier.
            Assert.True(play.avatar.transform.position.y < 400f);
        }

        [Fact]
        public void AnAvatarInsideTheBeastWalksOutOfItBeforeItsTurn()
        {
            // Onto the beetle's torso core.
            var play = Play.Fight(WeaponType.Sword, options => options.beast = "1")
                .Do("key BackQuote", "click Move Avatar", "clickat 0 -60", "key BackQuote");
            // While the avatar sits on the torso core, Overlap finds a collider under it.
            Assert.NotNull(Overlap(play));

            play.Do("press 14");

            // After the turn runs, nothing overlaps the avatar, and it has moved off the point (0,
            // -60).
            Assert.Null(Overlap(play));
            Assert.NotEqual(new Vector3(0f, -60f, 0f), play.avatar.transform.position);
        }

        [Fact]
        public void TheBeastFleesWhenTheFleeCounterRunsOutButNotWhileAngryNorOnAFirstStunOrSlowTurn()
        {
            // With Anger, two turns leave the flee counter at 1 with no flight; only the third
            // turn ends in BEAST_FLED.
            var angry = WithCondition("Anger").Do("press 14", "press 14");
            Assert.Equal(EndCondition.NONE, angry.fight.endCondition);
            Assert.Equal(1, angry.fight.flee.amount);
            angry.Do("press 14");
            Assert.Equal(EndCondition.BEAST_FLED, angry.fight.endCondition);

            // Stun and Slow both let the counter reach 0 on the first turn without fleeing. The
            // beast flees on the second turn.
            foreach (string condition in new[] { "Stun", "Slow" })
            {
                var play = WithCondition(condition).Do("press 14");
                Assert.Equal(0, play.fight.flee.amount);
                Assert.Equal(EndCondition.NONE, play.fight.endCondition);
                play.Do("press 14");
                Assert.Equal(EndCondition.BEAST_FLED, play.fight.endCondition);
            }
        }

        [Fact]
        public void ACoreKillRefillsTheFleeCounter()
        {
            // After two turns on the beetle, the flee counter reads 6.
            var play = Play.Fight(WeaponType.Sword, options => options.beast = "1").Do("press 14", "press 14");
            Assert.Equal(6, play.fight.flee.amount);

            // The beetle's arm core.
            play.Do("key BackQuote", "click Kill Beast Tile", "clickat 0 330");

            // Killing the arm core raises the counter from 6 to 8, and the fight goes on.
            Assert.Equal(8, play.fight.flee.amount);
            Assert.Equal(EndCondition.NONE, play.fight.endCondition);
        }

        [Fact]
        public void TheFightIsLostWhenTheAvatarDies()
        {
            // With avatar health set to 1, a single turn ends in PLAYER_DIED. The log reports a
            // defeat, and the active scene stays Battle rather than switching to the Win scene.
            var play = Play.Fight(WeaponType.Sword).Do("key BackQuote", "click Set Avatar Health", "type 1", "press 14");

            Assert.Equal(EndCondition.PLAYER_DIED, play.fight.endCondition);
            Assert.Contains("Fight over: PLAYER_DIED (Defeat)", play.log);
            Assert.Equal("Battle", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ADestroyedGoldScaleGivesAnActionAndAnAmmo()
        {
            // Ammo is set to 1 and actions to 0, so any gain from the gold scale shows up directly
            // in the two counts.
            var play = Play.Fight(WeaponType.Bow, options => options.beast = "1").Do("key BackQuote", "click Set Avatar Ammo",
                "type 1", "click Set Avatar Actions", "type 0", "click Kill Beast Tile");
            Vector3 gold = play.beast.goldScale.transform.position;

            // The "0" format rounds the gold scale's position to whole numbers for clickat.
            play.Do($"clickat {gold.x:0} {gold.y:0}");

            // Destroying the gold scale raises actions from 0 to 1 and ammo from 1 to 2.
            Assert.Equal(1, play.avatar.actions.amount);
            Assert.Equal(2, play.avatar.ammo.amount);
        }

        private static Play WithCondition(string condition)
        {
            // At level 80 the beetle's aggro, and so the flee counter, is 1; a buildup of 80 fills any condition.
            var play = Play.Fight(WeaponType.Sword, options =>
            {
                options.beast = "1";
                options.level = 80;
            });
            // The condition is picked by its button name, and the typed 80 is the buildup applied
            // to it.
            return play.Do("key BackQuote", "click Set Beast Condition", $"click {condition}", "type 80");
        }

        /// <summary>
        /// Returns any collider on avatarCollisionMask within the avatar's projectile radius of its
        /// position, or null when the spot is clear.
        /// </summary>
        private static Collider2D Overlap(Play play)
        {
            return Physics2D.OverlapCircle(play.avatar.transform.position, play.avatar.projectile.radius.amount,
                GameSettings.I.avatarCollisionMask);
        }
    }
}
