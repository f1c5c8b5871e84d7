// The example host's prefab builder (it plays the part of Unity's prefab assets): the Rigged Frog, a beast with the
// RiggedFrogBrain. Its body bone holds the body core (a vital) in a ring of six hexagonal scales under a brow
// barrier (a grindable line tile: a shot that glances off it slides along it); the linked leg bone holds the leg
// core (a vital, and the kicking part), a thorned knee spike (breakable), a curved foot scale (path tile) and a toe
// scale, which drops a shard when it dies. Each turn it plans "Back Kick": the trigger "Play Back Kick Animation"
// plays the clip that sets up, strikes the "Back Kick" zone along the arena's bottom and resolves.
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Brains;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Beasts.Tiles;
using BeastBreaker.Data;
using BeastBreaker.Pickups;
using UnityEngine;
using Vo;

namespace BeastBreaker.Example
{
    internal static class RiggedFrogPrefab
    {
        public const string AttackName = "Back Kick";

        public static BeastIdentity Build(string key)
        {
            var builder = new BeastPrefabBuilder("Rigged Frog", "Swamp");
            Beast beast = builder.beast;
            beast.displayName = "Bog Frog";
            beast.baseStr = 1;
            beast.strPerLevel = 0.15f;
            beast.baseDef = 2;
            beast.defPerLevel = 0.25f;
            beast.baseAgg = 10;
            beast.aggPerLevel = -0.1f;
            beast.thornDamage = 1;
            beast.arenaSize = 3000f;
            builder.AddBrain<RiggedFrogBrain>();

            // Body: the core in a ring of scales, a barrier over the brow.
            BeastBone bodyBone = builder.AddBone("Body Bone", null, new Vector2(0f, 80f));
            builder.Core(builder.Polygon("Body Core", bodyBone.transform, Vector2.zero, 6, 110f), 12, true);
            for (int i = 0; i < 6; i++)
            {
                float angle = 30f + 60f * i;
                Vector2 position = (Vector2)(Quaternion.Euler(0f, 0f, angle) * Vector3.right) * 190f;
                builder.Scale(builder.Polygon($"Back Scale {i + 1}", bodyBone.transform, position, 6, 95f), 3);
            }
            builder.Barrier(builder.Line("Brow Barrier", bodyBone.transform, new Vector2(-170f, 400f), -90f, 40f,
                340f)).GetComponent<Tile>().isGrindableSurface = true;

            // Leg: its core kicks; the knee spike's thorn hurts what hits it.
            BeastBone legBone = builder.AddBone("Leg Bone", null, new Vector2(0f, -330f));
            bodyBone.linkedBones.Add(legBone);
            BeastCore legCore = builder.Core(builder.Circle("Leg Core", legBone.transform, Vector2.zero, 75f), 8,
                true);
            BeastBreakable knee = builder.Breakable(builder.Polygon("Knee Spike", legBone.transform,
                new Vector2(-185f, 10f), 3, 80f, 180f), 4);
            builder.Thorn(knee);
            builder.Scale(builder.Path("Foot Scale", legBone.transform, new Vector2(185f, 0f),
                new Vector3(-60f, -50f), new Vector3(-60f, 50f), new Vector3(70f, 50f), new Vector3(60f, -70f, 30f)),
                2);
            BeastScale toe = builder.Scale(builder.Polygon("Toe Scale", legBone.transform, new Vector2(0f, -150f), 6,
                60f), 2);

            // The toe scale drops a shard where it dies.
            PickupDropper dropper = toe.gameObject.AddComponent<PickupDropper>();
            dropper.prefab = (GameObject)EngineHost.GetAsset(PlayerPrefabs.ShardKey);
            dropper.scatterDistance = new FloatRange(50f, 100f);

            // The kick sweeps the bottom of the arena, behind the frog.
            BeastAttack kick = builder.Attack(AttackName, null, BeastPrefabBuilder.Rect(-1450f, -1180f, 1450f, -640f),
                legCore.GetComponent<Entity>());
            kick.attackShake = ScriptableObject.CreateInstance<ShakeDefinition>();
            kick.attackShake.name = "Kick Shake";

            builder.SetSpawnPoints(new Vector2(-1100f, -900f), new Vector2(1100f, -900f), new Vector2(0f, -950f),
                new Vector2(-1150f, 850f), new Vector2(1150f, 850f));

            return builder.Finish(key, Controller());
        }

        private static RuntimeAnimatorController Controller()
        {
            var controller = new RuntimeAnimatorController();
            controller.AddState("Idle", 1.5f, true);
            controller.AddState("Back Kick", 2f, false, "Idle")
                .AddEvent(0.5f, BeastClips.TurnSetUp)
                .AddEvent(1f, BeastClips.CustomEvent, "Croak")
                .AddEvent(1.2f, BeastClips.TriggerAttack, AttackName)
                .AddEvent(1.6f, BeastClips.TurnResolved)
                .AddBehaviour(ZoneActiveCurve.Create(AttackName, 0.25f, 1.6f));
            BeastClips.AddStunned(controller, "Idle");
            controller.AddTrigger("Play Back Kick Animation", "Back Kick");
            return controller;
        }
    }
}
