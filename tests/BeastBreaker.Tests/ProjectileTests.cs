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
            Assert.Equal(0f, Vector2.Dot(grind.postImpactDir, grind.normalDir), 3);
            Vector3 end = glancing.avatar.transform.position;
            Assert.InRange(end.y, grind.pos.y - 5f, grind.pos.y + 5f);
            Assert.True(end.x > 170f);

            var steep = SlashFrom("-200 700", "aim 320");

            ImpactRecord bounce = Assert.Single(steep.avatar.projectile.movePath.impacts);
            Assert.True(bounce.isBounce);
            Assert.False(bounce.isGrind);
            Assert.True(steep.avatar.transform.position.y > bounce.pos.y);
        }

        [Fact]
        public void AMeteorSpawnsItsAoeAtTheFirstBounceEveryBounceEachStepIntervalAlongTheMoveOrAtItsEnd()
        {
            var (path, spawns, _) = Meteor(AoeBehavior.FirstBounce);
            Assert.Equal(2, path.impacts.Count);
            Assert.Equal(new[] { 1 }, spawns.Select(spawn => spawn.impacts));
            Assert.Equal((Vector2)spawns[0].at, path.impacts[0].pos);

            (path, spawns, _) = Meteor(AoeBehavior.EveryBounce);
            Assert.Equal(new[] { 1, 2 }, spawns.Select(spawn => spawn.impacts));
            Assert.Equal(path.impacts.Select(impact => impact.pos), spawns.Select(spawn => (Vector2)spawn.at));

            (_, spawns, _) = Meteor(AoeBehavior.StepInterval);
            Assert.Equal(new[] { 2, 4, 6 }, spawns.Select(spawn => spawn.steps));

            (path, spawns, _) = Meteor(AoeBehavior.EndOfMove);
            var last = Assert.Single(spawns);
            Assert.True(last.done);
            Assert.Equal(path.end, (Vector2)last.at);

            (_, spawns, var riding) = Meteor(AoeBehavior.Constant);
            Assert.Empty(spawns);
            Assert.Equal(6, riding);
        }

        // The brow is a line from x -170 to 170 at y 480; a slash moves 5 steps of 100.
        private static Play SlashFrom(string point, string aim)
        {
            return Play.Fight(WeaponType.Sword)
                .Do("key BackQuote", "click Move Avatar", $"clickat {point}", "key BackQuote", "press 10", aim, "fire");
        }

        // Blink (which reshuffles the spread to Trigon and Meteor) into the arena's bottom-left corner, then a
        // meteor of this behaviour (every 2 steps for StepInterval) bounces off both walls there in its 6 steps.
        private static (MovePath path, List<(int steps, int impacts, bool done, Vector3 at)> spawns, int riding)
            Meteor(AoeBehavior behavior)
        {
            var play = Play.Fight(WeaponType.Spellbook).Do("press 11", "aim 225", "fire", "click Meteor");
            Projectile bolt = play.avatar.loadedProjectiles.Single();
            bolt.aoeData.behavior = behavior;
            bolt.aoeData.stepInterval = 2;
            var spawns = new List<(int steps, int impacts, bool done, Vector3 at)>();
            var riding = 0;
            bolt.onAoeSpawn += (shot, aoe) =>
            {
                spawns.Add((shot.stepsMoved, shot.movePath.impacts.Count, shot.movePath.isCompleted,
                    aoe.transform.position));
            };
            bolt.onTakeStep += (shot, steps, path) =>
            {
                AreaOfEffect overlay = shot.GetComponentInChildren<AreaOfEffect>();
                riding += overlay != null && overlay.transform.position == shot.transform.position ? 1 : 0;
            };

            MovePath path = null;
            bolt.onEndMove += (shot, move) => { path = move; };
            play.Do("aim 225", "fire");
            return (path, spawns, riding);
        }
    }
}
