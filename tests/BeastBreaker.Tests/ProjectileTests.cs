using System.Collections.Generic;
using System.Linq;
using BeastBreaker.Data;
using BeastBreaker.Records;
using UnityEngine;
using Xunit;

namespace BeastBreaker.Tests
{
    public class ProjectileTests
    {
        [Fact]
        public void AShotGlancingOffTheFrogsGrindableBrowSlidesAlongItButASteepOneBounces()
        {
            var glancing = SlashFrom("-300 650", "aim 335");

            ImpactRecord grind = Assert.Single(glancing.avatar.projectile.movePath.impacts);
            Assert.True(grind.isGrind);
            Assert.False(grind.isBounce);
            Assert.True(grind.hitEntities.Single().isBeastBarrier);
            // A grind leaves along the surface: its direction is at right angles to the normal, so
            // the dot product is 0 to 3 places.
            Assert.Equal(0f, Vector2.Dot(grind.postImpactDir, grind.normalDir), 3);
            Vector3 end = glancing.avatar.transform.position;
            Assert.InRange(end.y, grind.pos.y - 5f, grind.pos.y + 5f);
            // The avatar ends level with the impact, within 5, and past the brow's right end at x
            // 170.
            Assert.True(end.x > 170f);

            var steep = SlashFrom("-200 700", "aim 320");

            ImpactRecord bounce = Assert.Single(steep.avatar.projectile.movePath.impacts);
            Assert.True(bounce.isBounce);
            Assert.False(bounce.isGrind);
            // A bounce sends the avatar back up, above the impact point.
            Assert.True(steep.avatar.transform.position.y > bounce.pos.y);
        }

        [Fact]
        public void EachAoeBehaviourOfTheSpellsAndTheBombSpawnsItsAoeWhereItsRuleSays()
        {
            // Seed 17: the avatar starts at the left spawn point, and the first spread is Mend and Focus.
            var play = Play.Fight(WeaponType.Spellbook, options => options.seed = 17)
                .Do("key BackQuote", "click Set Avatar Charge", "type 200", "key BackQuote");

            var (_, spawns, riding) = Shot(play, "press 12", 90); // Mend's ward (Constant)
            Assert.Empty(spawns);
            // A Constant AoE raises no spawn events; it rides at the shot's centre, here on 3
            // steps.
            Assert.Equal(3, riding);

            (_, spawns, _) = Shot(play, "press 13", 270); // Focus, every 2 steps (StepInterval)
            // StepInterval 2 spawns after steps 2 and 4.
            Assert.Equal(new[] { 2, 4 }, spawns.Select(spawn => spawn.steps));

            // Blink (which reshuffles the spread to Trigon and Meteor) into the arena's bottom-left corner, then
            // each shot bounces off both walls there.
            play.Do("press 11", "aim 225", "fire");
            (var path, spawns, _) = Shot(play, "press 10", 225); // Arcane Bolt (FirstBounce)
            Assert.True(path.impacts.Count >= 2);
            Assert.Equal(new[] { 1 }, spawns.Select(spawn => spawn.impacts));
            // FirstBounce spawns once, at the first impact's position, though the path has at
            // least two impacts.
            Assert.Equal((Vector2)spawns[0].at, path.impacts[0].pos);

            (path, spawns, _) = Shot(play, "click Meteor", 225); // EveryBounce
            Assert.Equal(new[] { 1, 2 }, spawns.Select(spawn => spawn.impacts));
            // EveryBounce spawns one AoE at each impact, in the same order.
            Assert.Equal(path.impacts.Select(impact => impact.pos), spawns.Select(spawn => (Vector2)spawn.at));

            (path, spawns, _) = Shot(play, "click ConsumableSlot", 225); // the Fire Bomb (EndOfMove)
            var last = Assert.Single(spawns);
            // EndOfMove spawns only after the path is completed, at its end point.
            Assert.True(last.done);
            Assert.Equal(path.end, (Vector2)last.at);

            // Arcane Bolt's blast on the brow barrier: the blast looks only at the beast's parts that its mask names.
            var bolt = Play.Fight(WeaponType.Spellbook).Do("key BackQuote", "click Move Avatar", "clickat 0 750", "key BackQuote");
            var reported = new List<Entity>();
            Projectile shot = bolt.Do("press 10").avatar.loadedProjectiles.Single();
            // The handler is hooked before firing, since the projectile already exists once the
            // ability is picked.
            shot.onAoeOverlap += (moving, entities) => reported.AddRange(entities);
            bolt.Do("aim 270", "fire");
            Assert.True(Assert.Single(shot.movePath.impacts).hitEntities.Single().isBeastBarrier);
            Assert.Empty(reported);
        }

        // The brow is a line from x -170 to 170 at y 480; a slash moves 5 steps of 100.
        private static Play SlashFrom(string point, string aim)
        {
            return Play.Fight(WeaponType.Sword)
                .Do("key BackQuote", "click Move Avatar", $"clickat {point}", "key BackQuote", "press 10", aim, "fire");
        }

        // Picks an ability, then fires the shot it readied at this angle: its path, each AoE it spawned (steps moved,
        // impacts so far, move done, where) and the steps on which an AoE rode along at its centre.
        private static (MovePath path, List<(int steps, int impacts, bool done, Vector3 at)> spawns, int riding)
            Shot(Play play, string pick, int angle)
        {
            // Single: the pick must ready exactly one projectile. All handlers are hooked before
            // aim and fire, so no event is missed.
            Projectile shot = play.Do(pick).avatar.loadedProjectiles.Single();
            var spawns = new List<(int steps, int impacts, bool done, Vector3 at)>();
            var riding = 0;
            shot.onAoeSpawn += (moving, aoe) =>
            {
                spawns.Add((moving.stepsMoved, moving.movePath.impacts.Count, moving.movePath.isCompleted,
                    aoe.transform.position));
            };
            shot.onTakeStep += (moving, steps, path) =>
            {
                AreaOfEffect overlay = moving.GetComponentInChildren<AreaOfEffect>();
                // Counts only steps where a child AoE sits exactly at the shot's position.
                riding += overlay != null && overlay.transform.position == moving.transform.position ? 1 : 0;
            };

            MovePath path = null;
            // path stays null if the move never ends.
            shot.onEndMove += (moving, move) => { path = move; };
            play.Do($"aim {angle}", "fire");
            return (path, spawns, riding);
        }
    }
}
