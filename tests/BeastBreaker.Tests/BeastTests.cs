/*
 * Drives whole fights through the Play host and checks how beasts behave. Each test starts a fight
 * with Play.Fight, sometimes changing its options (beast, level, seed, condition lists), and feeds
 * it scripted input strings through Do. It then asserts on beast parts, stats, conditions, brain
 * plans, avatar resources and the log. UseTool and SetCondition wrap the debug console sequence:
 * open it with BackQuote, pick a tool or condition, act, and close it. Part finds a beast part by
 * name among all children, inactive ones included.
 */
using System.Linq;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Data;
using BeastBreaker.Example.Host;
using BeastBreaker.Pickups;
using BeastBreaker.Player.Ability;
using UnityEngine;
using Xunit;
using Condition = BeastBreaker.Beasts.Conditions.BeastConditionType;

namespace BeastBreaker.Tests
{
    public class BeastTests
    {
        [Fact]
        public void KillingACoreKillsItsBoneAndTheLastVitalEndsTheFight()
        {
            var play = Play.Fight(WeaponType.Sword);
            // Pins the default beast's Body Core at 12 max health before anything is hit.
            Assert.Equal(12, (int)Part(play, "Body Core").entity.health.max);

            UseTool(play, "Kill Beast Tile", "clickat 0 -330");

            // One click kills the Leg Core's tile and every listed part dies with it. Back Scale 1
            // and the beast itself survive, so the core's death reaches only parts tied to its own
            // bone.
            Assert.All(new[] { "Leg Core", "Knee Spike", "Foot Scale", "Toe Scale" },
                name => Assert.False(Part(play, name).entity.isAlive));
            Assert.True(Part(play, "Back Scale 1").entity.isAlive);
            Assert.True(play.beast.isAlive);
            // The bone is held so that the same object can be checked alive again after the 'press
            // 14' step.
            BeastBone legBone = ((BeastCore)Part(play, "Leg Core")).bone;
            Assert.False(legBone.isAlive);

            // The leg core regrows; the body core's bone takes its linked leg bone down with it, even when the
            // leg bone lists the body bone back.
            play.Do("press 14");
            Assert.True(Part(play, "Leg Core").entity.isAlive);
            Assert.True(legBone.isAlive);
            legBone.linkedBones.Add(((BeastCore)Part(play, "Body Core")).bone);
            UseTool(play, "Kill Beast Tile", "clickat 0 80");

            Assert.False(Part(play, "Leg Core").entity.isAlive);
            // Once the last vital part falls, the Brow Barrier's collider is switched off and the
            // fight ends as a player win.
            Assert.False(Part(play, "Brow Barrier").tile.collider.enabled);
            Assert.Equal(EndCondition.PLAYER_WIN, play.fight.endCondition);
        }

        [Fact]
        public void ADeadCoreRegrowsAndOnlyAsManyScalesAsTheDefense()
        {
            var play = Play.Fight(WeaponType.Sword);
            // Seven tiles die here, the Leg Core's among them. After 'press 14', three scales come
            // back to match the defense of 3, and the other five stay in poppedScales.
            UseTool(play, "Kill Beast Tile", "clickat 0 -330", "clickat 165 175", "clickat 0 270", "clickat -165 175",
                "clickat -165 -15", "clickat 0 -110", "clickat 165 -15");

            play.Do("press 14");

            Assert.True(Part(play, "Leg Core").entity.isAlive);
            Assert.Equal(8, (int)Part(play, "Leg Core").entity.health);
            Assert.Equal(3, (int)play.beast.stats.defense);
            Assert.Equal(3, play.beast.allScales.Count(scale => scale.entity.isAlive));
            Assert.Equal(5, play.beast.poppedScales.Count);
        }

        [Fact]
        public void TheGoldScaleIsPickedFromTheLivingScalesAndLosesItsGoldWhenDestroyed()
        {
            var play = Play.Fight(WeaponType.Sword);
            BeastScale gold = play.beast.goldScale;
            // The gold scale is recognised by its inner tile's material name, so the test can see
            // that name change once the scale dies.
            Assert.Equal("Gold Scale", gold.tile.innerTile.meshRenderer.material.name);

            Vector3 at = gold.transform.position;
            // The click is built from the scale's own position, rounded to whole units, so it hits
            // whichever scale was picked as gold.
            UseTool(play, "Kill Beast Tile", $"clickat {at.x:0} {at.y:0}");

            Assert.Null(play.beast.goldScale);
            Assert.NotEqual("Gold Scale", gold.tile.innerTile.meshRenderer.material.name);
            play.Do("press 14");
            Assert.True(play.beast.goldScale.entity.isAlive);
        }

        [Fact]
        public void AThornHurtsWhatHitsIt()
        {
            // Two swings hit the Knee Spike, and the avatar ends at 4 instead of the 5 it starts
            // with.
            var play = Play.Fight(WeaponType.Sword).Do("press 10", "aim 21", "fire", "aim 42", "fire");

            Assert.True(Part(play, "Knee Spike").entity.health < 4);
            Assert.Equal(4, (int)play.avatar.entity.health);
        }

        [Fact]
        public void TheBoarAndTheFrogPlanFromTheAvatarsArea()
        {
            // The default beast opens with Back Kick. Beast '3' opens with Lunge Top, which takes
            // the avatar from 5 to 3 on 'press 14'.
            Assert.Equal("Back Kick", Play.Fight(WeaponType.Sword).beast.brain.plan);

            var play = Play.Fight(WeaponType.Sword, options => options.beast = "3");
            Assert.Equal("Lunge Top", play.beast.brain.plan);
            play.Do("press 14");
            Assert.Equal(3, (int)play.avatar.entity.health);

            // After the avatar moves to the far right, the next plan is Swipe Side, and it lands
            // for 2 more, leaving 1.
            UseTool(play, "Move Avatar", "clickat 1300 100").Do("press 14");
            Assert.Equal("Swipe Side", play.beast.brain.plan);
            play.Do("press 14");
            Assert.Equal(1, (int)play.avatar.entity.health);
        }

        [Fact]
        public void TheSharkPlansFromTheAvatarsAreaAndCrossesWhenThePartIsDead()
        {
            var play = Play.Fight(WeaponType.Sword, options => options.beast = "2");
            Assert.Equal("Corner Bite", play.beast.brain.plan);

            // Each move puts the avatar in another area, and the shark's next plan follows it.
            UseTool(play, "Move Avatar", "clickat 1300 1050").Do("press 14");
            Assert.Equal("Tail Strike", play.beast.brain.plan);

            UseTool(play, "Move Avatar", "clickat -600 500").Do("press 14");
            Assert.Equal("Center Snaps", play.beast.brain.plan);

            // Once the part at 200 0 is dead the plan becomes Cross Attack, and the avatar still
            // has all 5 health afterwards.
            UseTool(play, "Kill Beast Tile", "clickat 200 0").Do("press 14");
            Assert.Equal("Cross Attack", play.beast.brain.plan);
            Assert.Equal(5, (int)play.avatar.entity.health);
        }

        [Fact]
        public void KillingTheSharksTriggerTileOpensItsAttackAndRewardsTheAvatar()
        {
            // The bow shot leaves 2 ammo. Killing the trigger tile gives one back, and its attack
            // then does no damage and logs no trigger signal.
            var play = Play.Fight(WeaponType.Bow, options => options.beast = "2")
                .Do("press 10", "aim 90", "fire", "press 3");
            Assert.Equal(2, (int)play.avatar.ammo);

            UseTool(play, "Kill Beast Tile", "clickat -220 180");
            Assert.Equal(3, (int)play.avatar.ammo);

            play.Do("press 14");
            Assert.Equal(5, (int)play.avatar.entity.health);
            Assert.DoesNotContain("Received Beast Trigger Attack Signal", play.log);
        }

        [Fact]
        public void TheBeetlesTurnRunsOnItsAnimation()
        {
            var play = Play.Fight(WeaponType.Sword, options => options.beast = "1");
            // The beetle, beast '1', gets two 'press 14' steps. It ends with no plan and the
            // avatar at 1.
            UseTool(play, "Move Avatar", "clickat -800 900").Do("press 14", "press 14");

            Assert.Null(play.beast.brain.plan);
            Assert.Equal(1, (int)play.avatar.entity.health);
        }

        [Fact]
        public void AResolvedAttackHitsTheAvatarInItsZoneForTheBeastsStrength()
        {
            // At level 20 strength is 4, and the attack takes the avatar from 5 to 1. After the
            // avatar moves out of the zone, the next attack costs nothing.
            var play = Play.Fight(WeaponType.Sword, options => options.level = 20).Do("press 14");
            Assert.Equal(4, (int)play.beast.stats.strength);
            Assert.Equal(1, (int)play.avatar.entity.health);

            UseTool(play, "Move Avatar", "clickat -1100 0").Do("press 14");
            Assert.Equal(1, (int)play.avatar.entity.health);
        }

        [Fact]
        public void ADistractedAttackIsCancelled()
        {
            var play = Play.Fight(WeaponType.Bow, options => options.level = 20);
            // The bow hits the Leg Core from beside it. That attack is called off, so the avatar
            // keeps 5.
            UseTool(play, "Move Avatar", "clickat -250 -700").Do("press 11", "aim 56", "fire");

            Assert.True(Part(play, "Leg Core").entity.health < 8);
            Assert.Equal(5, (int)play.avatar.entity.health);
        }

        [Fact]
        public void AStunSkipsTheAttackFadesAndEnds()
        {
            // 'show' writes the condition views into the log, which lets the test read the stun
            // view and alert text.
            var play = Play.Fight(WeaponType.Sword)
                .Do("key BackQuote", "click Set Beast Condition", "click Stun", "type 7", "show");

            Assert.Contains("BeastConditionView 'Stun': Stunned", play.log);
            Assert.Contains("BeastConditionAlertView 'Alert': Stunned!", play.log);
            play.Do("press 14", "show");
            Assert.Equal(5, (int)play.avatar.entity.health);
            // The stunned beast skips its attack and the view shows it fading. One more step
            // clears the buildup to 0, removes the StunCondition component and hides the Stun
            // view.
            Assert.Contains("BeastConditionView 'Stun': Stunned | Name: (Fading)", play.log);
            play.Do("press 14");
            Assert.Equal(0, (int)play.beast.GetConditionBuildup(Condition.Stun));
            Assert.Null(play.beast.GetComponent<StunCondition>());
            Transform views = BattleScene.current.fightViewController.beastConditionViewParent;
            Assert.False(views.Find("Stun").gameObject.activeSelf);
        }

        [Fact]
        public void ASlowBeastStrikesATurnLate()
        {
            var play = Play.Fight(WeaponType.Sword);
            // Slow at 7 delays the attack: nothing lands on the first 'press 14', and the avatar
            // loses 2 on the second.
            SetCondition(play, "Slow", 7).Do("press 14");
            Assert.Equal(5, (int)play.avatar.entity.health);
            play.Do("press 14");
            Assert.Equal(3, (int)play.avatar.entity.health);
        }

        [Fact]
        public void AngerScarAndWeaknessChangeTheBeastsStatsAndTurn()
        {
            // At level 20 the frog has aggro 8, defense 7 and strength 4; the avatar stands in its kick's zone.
            var play = Play.Fight(WeaponType.Sword, options => options.level = 20);
            SetCondition(play, "Anger", 20);
            SetCondition(play, "Scar", 20);
            SetCondition(play, "Weakness", 20);
            UseTool(play, "Kill Beast Tile", "clickat 165 175").Do("press 14");

            // Each condition moves its stat by one from the level-20 values: aggro 8 to 9, defense
            // 7 to 6, strength 4 to 3. Flee reads 8, and Back Scale 1 is still dead after the
            // turn.
            Assert.Equal(9, (int)play.beast.stats.aggro);
            Assert.Equal(8, (int)play.fight.flee);
            Assert.Equal(6, (int)play.beast.stats.defense);
            Assert.False(Part(play, "Back Scale 1").entity.isAlive);
            Assert.Equal(3, (int)play.beast.stats.strength);
            Assert.Equal(3, (int)play.avatar.entity.health);
        }

        [Fact]
        public void TestSetupsStrongAndWeakConditionsRaiseOrLowerTheirCapacityFromTheLevel()
        {
            var play = Play.Fight(WeaponType.Sword, options =>
            {
                // Slow is in both lists and ends at 9 like Anger, so strong outweighs weak. Scar,
                // only weak, drops to 5, and Stun, in neither list, keeps 7.
                options.strongVs.AddRange(new[] { Condition.Anger, Condition.Slow });
                options.weakVs.AddRange(new[] { Condition.Scar, Condition.Slow });
            });

            Assert.Equal(9, play.beast.GetConditionBuildup(Condition.Anger).max);
            Assert.Equal(5, play.beast.GetConditionBuildup(Condition.Scar).max);
            Assert.Equal(9, play.beast.GetConditionBuildup(Condition.Slow).max);
            Assert.Equal(7, play.beast.GetConditionBuildup(Condition.Stun).max);
        }

        [Fact]
        public void AThrownDaggerAndTheShardsItDropsArePickedUpByTheMovingAvatar()
        {
            var play = Play.Fight(WeaponType.Dagger, options => options.seed = 30); // the shards fall in the way back
            // The dagger count reads 2 after the first throw. The next ability and 60 frames of
            // movement let the avatar collect the shards and the dagger, which brings the count to
            // 3.
            var daggers = play.avatar.weapon.playerAbilities.OfType<DaggerAbility>().First().count;
            UseTool(play, "Move Avatar", "clickat 700 175").Do("press 10", "aim 180", "fire");
            Assert.NotEmpty(Object.FindObjectsOfType<ShardPickup>());
            Assert.Equal(2, (int)daggers);
            int charge = play.avatar.charge;

            play.Do("press 11", "aim 180", "fire", "frames 60");

            Assert.Empty(Object.FindObjectsOfType<ShardPickup>());
            Assert.Contains("Dagger collected!", play.log);
            Assert.Equal(3, (int)daggers);
            // The charge check expects a 20 drop and a 10 gain relative to the value read before
            // the second ability.
            Assert.Equal(charge - 20 + 10, (int)play.avatar.charge);
        }

        [Fact]
        public void TheToeScalesPickupDropperDropsAShardWhenItDiesAndTheMovingAvatarCollectsIt()
        {
            // Killing the tile at 0 -480 leaves exactly one shard from its pickup dropper.
            var play = UseTool(Play.Fight(WeaponType.Sword), "Kill Beast Tile", "clickat 0 -480");
            Assert.Single(Object.FindObjectsOfType<ShardPickup>());

            UseTool(play, "Move Avatar", "clickat -300 -480").Do("press 10", "aim 0", "fire", "frames 60");

            Assert.Empty(Object.FindObjectsOfType<ShardPickup>());
            Assert.Contains("Shard collected!", play.log);
        }

        /// <summary>
        /// Inactive children are searched too, so hidden dead parts are still found. First throws
        /// if no part has the name.
        /// </summary>
        private static BeastPart Part(Play play, string name)
        {
            return play.beast.GetComponentsInChildren<BeastPart>(true).First(part => part.name == name);
        }

        /// <summary>
        /// Unlike UseTool, no second click is needed: typing the amount sets it, and the console
        /// then closes.
        /// </summary>
        private static Play SetCondition(Play play, string condition, int amount)
        {
            return play.Do("key BackQuote", "click Set Beast Condition", $"click {condition}", $"type {amount}",
                "key BackQuote");
        }

        /// <summary>
        /// The tool is clicked once more after its clicks, before the console closes.
        /// </summary>
        private static Play UseTool(Play play, string tool, params string[] clicks)
        {
            return play.Do("key BackQuote", $"click {tool}").Do(clicks).Do($"click {tool}", "key BackQuote");
        }
    }
}
