/*
 * Drives scripted fights to check the debug panel tools, arena geometry, background scrolling, the
 * battle views, damage zones and the stats handed to the win scene. Most tests start with
 * Play.Fight and feed Do a sequence of commands such as keys, clicks, typed values, choices, aims
 * and frame counts, then assert on avatar, beast, arena or view state. The Panel and Part helpers
 * search the live scene on each read, so they reflect the state after the latest commands. The
 * background test skips the fight: after EngineHost.Reset it builds its own prefab and spawner.
 * The stats test registers a private WinScene to capture the data passed to the "Win" scene.
 */
using System;
using System.Linq;
using BeastBreaker.Arenas;
using BeastBreaker.Arenas.Background;
using BeastBreaker.Battle.TileModifiers;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.DamageZones;
using BeastBreaker.Data;
using BeastBreaker.DebugTools;
using BeastBreaker.Example.Host;
using BeastBreaker.Pickups;
using BeastBreaker.Player;
using BeastBreaker.Player.StatusEffects;
using BeastBreaker.Resources;
using BeastBreaker.Shared;
using BeastBreaker.UI;
using TMPro;
using UnityEngine;
using Vo;
using Xunit;

namespace BeastBreaker.Tests
{
    public class ToolsAndViewsTests
    {
        /// <summary>
        /// GetComponentInChildren skips inactive objects by default, so this reads null once the
        /// panel has closed, which the first test relies on.
        /// </summary>
        private static DebugToolViewController Panel => BattleScene.current.debugTools.GetComponentInChildren<DebugToolViewController>();

        /// <summary>
        /// First throws when no entity under the beast has that name, so a renamed part fails the
        /// test here rather than at the assertion.
        /// </summary>
        private static Entity Part(Play play, string name) => play.beast.GetComponentsInChildren<Entity>().First(e => e.name == name);

        [Fact]
        public void BackquoteOpensThePanelAndValueToolsSetTheTypedWholeNumber()
        {
            // "two" is rejected, and the test then checks that the value popup is still open to
            // accept a retry.
            var play = Play.Fight(WeaponType.Bow).Do("key BackQuote", "click Set Avatar Health", "type two");
            Assert.True(Panel.valuePopup.activeSelf);

            // Each click opens a prompt for one stat and the following type answers it, so clicks
            // and values must stay paired; the leading "type 9" answers the health prompt left
            // open by the rejected entry.
            play.Do("type 9", "click Set Avatar Charge", "type 20", "click Set Avatar Block", "type 4",
                "click Set Avatar Actions", "type 7", "click Set Avatar Ammo", "type 6");
            var avatar = play.avatar;
            // Expected values follow the same order as the clicks: health, charge, block, actions,
            // ammo.
            Assert.Equal(new[] { 9, 20, 4, 7, 6 }, new int[] { avatar.entity.health, avatar.charge, avatar.entity.block, avatar.actions, avatar.ammo });
            Assert.Contains("'two' is not a whole number", play.log);

            // One frame passes so the closed panel is gone before Panel is read again.
            play.Do("key BackQuote", "frames 1");
            Assert.Null(Panel);
        }

        [Fact]
        public void ChoiceToolsSetTheEssenceAddAStatusEffectAndBuildUpACondition()
        {
            // Each choice is followed by its amount: Vigor gets 3 and the Scar build-up gets 2.
            var play = Play.Fight(WeaponType.Sword).Do("key BackQuote", "click Set Avatar Essence", "choose PoisonStrong",
                "click Add Avatar Status Effect", "choose Vigor", "type 3", "click Set Beast Condition", "choose Scar", "type 2");

            Assert.Equal("Strong Poison", play.avatar.essence.displayName);
            Assert.Equal(3, play.avatar.GetComponentInChildren<VigorStatus>().value.amount);
            Assert.Equal(2, play.beast.GetConditionBuildup(BeastConditionType.Scar).amount);

            // Choosing None clears the essence entirely rather than setting some default.
            play.Do("click Set Avatar Essence", "choose None");
            Assert.Null(play.avatar.essence);
        }

        [Fact]
        public void ToggleToolsActOnTheClickedPointUntilTurnedOff()
        {
            // Move Avatar acts as a toggle, and while it is on a clickat puts the avatar at the
            // clicked point, within 1 unit.
            var play = Play.Fight(WeaponType.Sword).Do("key BackQuote", "click Move Avatar", "clickat 300 -800");
            Assert.Equal(0f, Vector2.Distance(new Vector2(300f, -800f), play.avatar.transform.position), 1f);
            // The second click turns the tool off, so the click at x 600 leaves the avatar at x
            // 300.
            play.Do("click Move Avatar", "clickat 600 -800");
            Assert.Equal(300f, play.avatar.transform.position.x, 1f);

            // The kill tool is on only for the click at the leg, so the later click at the body
            // core leaves it alive.
            play.Do("click Kill Beast Tile", "clickat 0 -330", "click Kill Beast Tile", "clickat 0 80");
            Assert.False(Part(play, "Leg Core").isAlive);
            Assert.True(Part(play, "Body Core").isAlive);

            // With no value typed yet the click leaves Body Core at 12; after typing 1, the next
            // click sets it to 1.
            play.Do("click Set Beast Tile Health", "clickat 0 80");
            Assert.Equal(12, Part(play, "Body Core").health.amount);
            play.Do("type 1", "clickat 0 80");
            Assert.Equal(1, Part(play, "Body Core").health.amount);
        }

        [Fact]
        public void ArenaWallsAreSizedToTheBeast()
        {
            // Beast "2" gives a 3500 by 2800 arena, which the walls are checked against.
            Arena arena = Play.Fight(WeaponType.Sword, options => options.beast = "2").fight.arena;

            Assert.Equal(new Vector2(3500f, 2800f), new Vector2(arena.width, arena.height));
            var walls = new[] { (arena.topWall, Vector2.up), (arena.bottomWall, Vector2.down), (arena.leftWall, Vector2.left), (arena.rightWall, Vector2.right) };
            foreach (var (wall, side) in walls)
            {
                // Multiplying the side by (right, top) picks the matching edge, for example (0,
                // top) for up or (-right, 0) for left; 5 units outward must hit the wall collider
                // and 5 units inward must not.
                Vector2 edge = side * new Vector2(arena.right, arena.top);
                Assert.True(wall.OverlapPoint(edge + side * 5f));
                Assert.False(wall.OverlapPoint(edge - side * 5f));
            }
        }

        [Fact]
        public void ArenaAreasSplitBoundsCentreTrianglesAndQuadrants()
        {
            Arena arena = Play.Fight(WeaponType.Sword).fight.arena;

            // Lists the areas holding the point in enum order, then drops the first match, so the
            // expected strings below omit it.
            string Areas(float x, float y) => string.Join(" ", Enum.GetValues<ArenaArea>().Where(area => arena.IsPointInArea(new Vector3(x, y), area)).Skip(1));

            // The centre matches the centre area, and the tie at the axes falls on the north
            // triangle and the north and east quadrants.
            Assert.Equal("InBounds CenterOfArena NorthTriangle NorthQuadrant EastQuadrant", Areas(0f, 0f));
            Assert.Equal("InBounds EdgeOfArena EastTriangle NorthQuadrant EastQuadrant", Areas(1400f, 100f));
            Assert.Equal("InBounds EdgeOfArena NorthTriangle NorthQuadrant EastQuadrant", Areas(1000f, 800f));
            Assert.Equal("InBounds EdgeOfArena SouthTriangle SouthQuadrant WestQuadrant", Areas(-100f, -1100f));
            // At x -1600 the point lies outside the bounds on the west side, yet it still reports
            // an edge, a triangle and quadrants.
            Assert.Equal("OutOfBounds EdgeOfArena WestTriangle NorthQuadrant WestQuadrant", Areas(-1600f, 0f));
        }

        [Fact]
        public void BackgroundSpawnerPlacesABackgroundWhoseSpritesScrollDownAndWrap()
        {
            EngineHost.Reset();
            GameObject prefab = EngineHost.CreatePrefab("Swamp");
            prefab.AddComponent<ArenaBackground>();
            GameObject sprite = EngineHost.CreatePrefab("Reeds", prefab.transform);
            var renderer = sprite.AddComponent<SpriteRenderer>();
            renderer.sprite = Sprite.Create(null, new Rect(0f, 0f, 400f, 800f), new Vector2(0.5f, 0.5f), 1f);
            Ui.SetField(sprite.AddComponent<ArenaBackgroundSpriteView>(), "spriteRenderer", renderer);
            var spawnerObject = new GameObject("Background");
            // The backgrounds array is set while the spawner is inactive, so the Unity start-up
            // callbacks that run on SetActive(true) already see it.
            spawnerObject.SetActive(false);
            spawnerObject.AddComponent<ArenaBackgroundSpawner>().backgrounds = new[] { prefab.GetComponent<ArenaBackground>() };
            spawnerObject.SetActive(true);

            var view = spawnerObject.GetComponentInChildren<ArenaBackgroundSpriteView>();
            // The spawner adds one background instance as its only child.
            Assert.Equal(1, spawnerObject.transform.childCount);
            // After six frames the sprite has not started moving; ten more frames later it plays.
            EngineHost.RunFrames(6);
            Assert.False(view.play);
            Assert.Equal(0f, view.transform.position.y);

            EngineHost.RunFrames(10);
            Assert.True(view.play);
            float lowest = float.MaxValue, jump = 0f;
            for (int i = 0; i < 600; i++)
            {
                float before = view.transform.position.y;
                EngineHost.RunFrame();
                lowest = Mathf.Min(lowest, view.transform.position.y);
                jump = Mathf.Max(jump, view.transform.position.y - before);
            }

            // The lowest point must fall within one frame's step of 4000/60 above -4400, and the
            // largest upward jump is the 1600 wrap minus that step, about 1533.3.
            Assert.InRange(lowest, -4400f, -4400f + 4000f / 60f);
            Assert.Equal(1600f - 4000f / 60f, jump, 1f);
        }

        [Fact]
        public void BattleViewsFollowTheGameState()
        {
            // The avatar is moved near the frog's leg, where the volley reaches.
            var play = Play.Fight(WeaponType.Bow).Do("key BackQuote", "click Move Avatar", "clickat -400 -700", "click Move Avatar", "press 10", "aim 270");
            var bow = BattleScene.current.bow;
            var views = BattleScene.current.fightViewController;
            UnityEngine.Object.Instantiate(views.gameObject); // a second controller: it goes, and the first stays I
            var aim = UnityEngine.Object.FindObjectOfType<AimView>();
            // Aiming down at 270 shows the arrow and a "+" remaining text, and aiming at 135 hides
            // both.
            Assert.True(aim.arrow.activeSelf);
            Assert.StartsWith("+", aim.remainingField.text);
            play.Do("aim 135");
            Assert.Same(views, FightViewController.I);
            Assert.False(aim.arrow.activeSelf);
            Assert.Equal("", aim.remainingField.text);

            play.Do("fire", "click ConsumableSlot", "aim 135", "fire");
            // Values after one shot and one consumable use: ammo at 2 of 3, one consumable left
            // and a status effect of 1.
            Assert.Equal("2/3", bow.ammoDisplay.text.text);
            Assert.Equal("1", bow.consumablesView.GetComponentInChildren<ResourceView>().text.text);
            Assert.Equal("1", bow.statusEffectListView.GetComponentInChildren<StatusEffectView>().valueView.text.text);

            // After the volley ends the turn, ammo reads 3/3 again; the panel then sets the
            // explosive essence and a health of 2 for the displays below.
            play.Do("press 11", "aim 30", "fire", "press 3", "click Set Avatar Essence", "choose Explosive", "click Set Avatar Health", "type 2");
            Assert.Equal("3/3", bow.ammoDisplay.text.text);
            Assert.Equal("2/5", bow.healthDisplay.text.text);
            Assert.Equal("Essence: Explosive", bow.essenceView.GetComponent<TMP_Text>().text);
            Assert.Equal("8/9", views.fleeView.text.text);
            Assert.Equal($"Strength {play.beast.stats.strength.amount}", views.beastView.strengthText.text);
            Assert.True(views.beastTileModifiersView.GetComponentInChildren<TileModifierView>(true).gameObject.activeSelf);
            // Single fails unless exactly one condition view is active.
            var slow = views.beastConditionViewParent.GetComponentsInChildren<BeastConditionView>().Single();
            Resource buildup = play.beast.GetConditionBuildup(slow.conditionType);
            Assert.Equal($"{buildup.amount}/{buildup.max}", slow.textField.text);

            // Both cores are killed with the tool, and then the victory text is expected.
            play.Do("click Kill Beast Tile", "clickat 0 80", "clickat 0 -330", "press 14");
            Assert.Equal("Victory!", views.fightOver.resultText.text);
        }

        [Fact]
        public void ZonesHurtOnTheAttackBurnAndStickWhenTheAvatarStopsAndShowTheirValue()
        {
            var play = Play.Fight(WeaponType.Sword);
            var avatar = play.avatar.entity;
            // A block of 1 soaks one point of the attack of 2, leaving health at 4 and block at 0.
            avatar.block.SetAmount(1);

            play.Do("zone BeastAttack 2");
            Assert.Equal((4, 0, 2), (avatar.health.amount, avatar.block.amount, play.avatar.actions.amount));
            // Acid takes 2 more health, from 4 to 2, and Sticky takes one action, from 2 to 1.
            play.Do("zone Acid 2", "zone Sticky 1");
            Assert.Equal((2, 1), (avatar.health.amount, play.avatar.actions.amount));

            play.Do("hover AcidZone");
            var shown = BattleScene.current.canvas.GetComponentInChildren<DamageZoneDetailView>();
            Assert.Equal("Acid Zone", shown.title.text);
            Assert.Matches("deals <color=#\\w+>2</color> damage", shown.description.textField.text);
            var zones = BattleScene.current.canvas.GetComponentsInChildren<DamageZoneValueView>();
            // Giving the acid zone's value view the sticky zone's value switches the open detail
            // to the sticky zone, so the detail follows the value and not the object.
            zones.First(zone => zone.name == "AcidZone").SetValue(zones.First(zone => zone.name == "StickyZone").value);
            Assert.Equal("Sticky Zone", shown.title.text);
            play.Do("aim 0");
            // Unity's overloaded == treats a destroyed object as null, which Assert.Null's
            // reference check would not, so the closed detail is tested this way.
            Assert.True(shown == null);
        }

        [Fact]
        public void BattleStatsCountTurnsCoresConditionsAndPickupsIntoTheWinScenesData()
        {
            // Cleared so that data left by an earlier fight cannot satisfy the assertion.
            WinScene.data = null;
            var play = Play.Fight(WeaponType.Sword).Do("press 14");
            EngineHost.RegisterScene("Win", () => new GameObject("Win").AddComponent<WinScene>());

            // A shard on the avatar's path, dropped as ScavengeEffect drops them.
            var shard = (GameObject)EngineHost.GetAsset("Assets/Battle/Pickups/Shard.prefab");
            // IntRange(1, 1) drops exactly one shard, 200 units to the avatar's right, and both
            // float ranges are zero-width at 0.
            PickupDropper.SpawnPickups(shard, play.avatar.transform.position + new Vector3(200f, 0f), new IntRange(1, 1), new FloatRange(0f, 0f), new FloatRange(0f, 0f));
            play.Do("frames 40", "press 10", "aim 0", "fire", "press 3", "key BackQuote", "click Set Beast Condition", "choose Stun", "type 7",
                "click Kill Beast Tile", "clickat 0 80", "clickat 0 -330", "press 14", "frames 5");

            var stats = WinScene.data.GetData<BattleData>().stats.Select(stat => $"{stat.label} {stat.amount}");
            // Expected results: one full turn, the two killed cores, the Stun condition that was
            // built up, and the one shard collected.
            Assert.Equal(new[] { "Turns played 1", "Cores destroyed 2", "Conditions triggered 1", "Pickups collected 1" }, stats);
        }

        /// <summary>
        /// Scene data sent to the "Win" scene lands in the static field, where the test reads it
        /// after the scene is created.
        /// </summary>
        private class WinScene : MonoBehaviour, ISceneDataReceiver
        {
            public static SceneData data;

            public void OnReceivedData(SceneData data) => WinScene.data = data;
        }
    }
}
