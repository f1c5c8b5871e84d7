// The example host's prefab builder (it plays the part of Unity's prefab assets): the Rigged Boar, a beast with
// the RiggedBoarBrain, which plans from the avatar's area of the arena ("Impale Center" in the centre, "Swipe Side"
// in the west or east triangle, "Lunge Top" otherwise), sets that plan as the trigger and the bool "Turned Around"
// when the avatar is in the east or south triangle. The controller plays the plain clip or, when turned around,
// its mirrored twin; each strikes the zone that covers the area the plan was made for (the centre, or one of the
// four triangles between the arena's diagonals). The body bone holds the heart core (a vital) in a ring of hide
// scales, two tusk barriers (line tiles) and a snout (a breakable); the linked rump bone holds the rump core (a
// vital) and a bristle ridge (a curved path scale).
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Brains;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Data;
using UnityEngine;

namespace BeastBreaker.Example
{
    internal static class RiggedBoarPrefab
    {
        public const string Impale = "Impale";
        public const string SwipeWest = "Swipe West";
        public const string SwipeEast = "Swipe East";
        public const string LungeNorth = "Lunge North";
        public const string LungeSouth = "Lunge South";

        private const string TurnedAround = "Turned Around";

        public static BeastIdentity Build(string key)
        {
            var builder = new BeastPrefabBuilder("Rigged Boar", "Earth");
            Beast beast = builder.beast;
            beast.displayName = "Tusked Boar";
            beast.baseStr = 1;
            beast.strPerLevel = 0.2f;
            beast.baseDef = 3;
            beast.defPerLevel = 0.25f;
            beast.baseAgg = 10;
            beast.aggPerLevel = -0.1f;
            beast.thornDamage = 1;
            beast.arenaSize = 3000f;
            builder.AddBrain<RiggedBoarBrain>();

            BeastBone bodyBone = builder.AddBone("Body Bone", null, new Vector2(0f, 60f));
            BeastCore heart = builder.Core(builder.Polygon("Heart Core", bodyBone.transform, Vector2.zero, 6, 110f),
                12, true);
            for (int i = 0; i < 6; i++)
            {
                float angle = 30f + 60f * i;
                Vector2 position = (Vector2)(Quaternion.Euler(0f, 0f, angle) * Vector3.right) * 190f;
                builder.Scale(builder.Polygon($"Hide Scale {i + 1}", bodyBone.transform, position, 6, 95f), 3);
            }
            builder.Barrier(builder.Line("Left Tusk", bodyBone.transform, new Vector2(-150f, 330f), 30f, 30f, 170f));
            builder.Barrier(builder.Line("Right Tusk", bodyBone.transform, new Vector2(150f, 330f), -30f, 30f, 170f));
            builder.Breakable(builder.Polygon("Snout", bodyBone.transform, new Vector2(0f, 400f), 8, 65f), 5);

            BeastBone rumpBone = builder.AddBone("Rump Bone", null, new Vector2(0f, -330f));
            bodyBone.linkedBones.Add(rumpBone);
            BeastCore rump = builder.Core(builder.Polygon("Rump Core", rumpBone.transform, Vector2.zero, 5, 85f, 90f),
                8, true);
            builder.Scale(builder.Path("Bristle Ridge", rumpBone.transform, new Vector2(0f, -140f),
                new Vector3(-160f, 20f, -25f), new Vector3(160f, 20f), new Vector3(140f, -40f),
                new Vector3(-140f, -40f)), 3);

            // The zones: the centre, and the four triangles between the diagonals (the arena is 3000 by 2400).
            Entity heartEntity = heart.GetComponent<Entity>();
            Entity rumpEntity = rump.GetComponent<Entity>();
            builder.Attack(Impale, null, BeastPrefabBuilder.Rect(-750f, -600f, 750f, 600f), heartEntity);
            builder.Attack(SwipeWest, null, Triangle(-1500f, 1200f, -1500f, -1200f), heartEntity);
            builder.Attack(SwipeEast, null, Triangle(1500f, -1200f, 1500f, 1200f), heartEntity);
            builder.Attack(LungeNorth, null, Triangle(1500f, 1200f, -1500f, 1200f), heartEntity);
            builder.Attack(LungeSouth, null, Triangle(-1500f, -1200f, 1500f, -1200f), rumpEntity);

            builder.SetSpawnPoints(new Vector2(-1100f, -900f), new Vector2(1100f, -900f), new Vector2(-1100f, 900f),
                new Vector2(1100f, 900f), new Vector2(0f, -1000f));

            return builder.Finish(key, Controller());
        }

        // The triangle from the centre to two corners.
        private static Vector3[] Triangle(float x1, float y1, float x2, float y2)
        {
            return new[] { Vector3.zero, new Vector3(x1, y1), new Vector3(x2, y2) };
        }

        private static RuntimeAnimatorController Controller()
        {
            var controller = new RuntimeAnimatorController();
            controller.AddState("Idle", 1.5f, true);
            BeastClips.AttackState(controller, "Impale Center", Impale, Impale, "Idle");
            BeastClips.AttackState(controller, "Swipe Side", SwipeWest, SwipeWest, "Idle");
            BeastClips.AttackState(controller, "Swipe Side Turned", SwipeEast, SwipeEast, "Idle");
            BeastClips.AttackState(controller, "Lunge Top", LungeNorth, LungeNorth, "Idle");
            BeastClips.AttackState(controller, "Lunge Top Turned", LungeSouth, LungeSouth, "Idle");
            BeastClips.AddStunned(controller, "Idle");
            controller.AddTrigger("Impale Center", "Impale Center");
            controller.AddTrigger("Swipe Side", "Swipe Side Turned").When(TurnedAround, true);
            controller.AddTrigger("Swipe Side", "Swipe Side").When(TurnedAround, false);
            controller.AddTrigger("Lunge Top", "Lunge Top Turned").When(TurnedAround, true);
            controller.AddTrigger("Lunge Top", "Lunge Top").When(TurnedAround, false);
            return controller;
        }
    }
}
