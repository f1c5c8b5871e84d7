// The example host's prefab builder (it plays the part of Unity's prefab assets): the Beetle, a beast with the
// plain BeetleBrain, whose turn runs on its animation alone: after its "Emerge" clip the looping "Turn" clip shows
// the "Horn Sweep" zone along the arena's top, sets up, raises its horn (a custom event), strikes and resolves, and
// the next setup plays on from there. The torso bone holds the torso core (a vital) in a ring of shell scales between
// two shell barriers; the linked arm bone holds the arm core (a vital, and the striking part), the horn scale (a
// line tile) and two pincers (breakables). The brain's areas, parts and spawn point are wired as its fields ask.
using System.Collections.Generic;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Brains;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Beasts.Tiles;
using BeastBreaker.Data;
using UnityEngine;

namespace BeastBreaker.Example
{
    internal static class BeetlePrefab
    {
        public const string AttackName = "Horn Sweep";

        public static BeastIdentity Build(string key)
        {
            var builder = new BeastPrefabBuilder("Beetle", "Forest");
            Beast beast = builder.beast;
            beast.displayName = "Horned Beetle";
            beast.baseStr = 1;
            beast.strPerLevel = 0.2f;
            beast.baseDef = 3;
            beast.defPerLevel = 0.2f;
            beast.baseAgg = 9;
            beast.aggPerLevel = -0.1f;
            beast.thornDamage = 1;
            beast.arenaSize = 3000f;
            BeetleBrain brain = builder.AddBrain<BeetleBrain>();

            // Torso: the core in a ring of shell scales, a barrier on each side.
            BeastBone torsoBone = builder.AddBone("Torso Bone", null, new Vector2(0f, -60f));
            BeastCore torsoCore = builder.Core(builder.Polygon("Torso Core", torsoBone.transform, Vector2.zero, 6,
                115f), 12, true);
            for (int i = 0; i < 6; i++)
            {
                float angle = 30f + 60f * i;
                Vector2 position = (Vector2)(Quaternion.Euler(0f, 0f, angle) * Vector3.right) * 195f;
                builder.Scale(builder.Polygon($"Shell Scale {i + 1}", torsoBone.transform, position, 6, 95f), 3);
            }
            builder.Barrier(builder.Polygon("Left Shell Barrier", torsoBone.transform, new Vector2(-420f, 0f), 5, 85f,
                180f));
            builder.Barrier(builder.Polygon("Right Shell Barrier", torsoBone.transform, new Vector2(420f, 0f), 5, 85f));

            // Arm: its core strikes with the horn; the pincers break.
            BeastBone armBone = builder.AddBone("Arm Bone", null, new Vector2(0f, 330f));
            torsoBone.linkedBones.Add(armBone);
            BeastCore armCore = builder.Core(builder.Polygon("Arm Core", armBone.transform, Vector2.zero, 4, 80f), 8,
                true);
            BeastScale horn = builder.Scale(builder.Line("Horn Scale", armBone.transform, new Vector2(0f, 125f), 0f,
                35f, 160f), 2);
            BeastBreakable leftPincer = builder.Breakable(builder.Polygon("Left Pincer", armBone.transform,
                new Vector2(-160f, 40f), 3, 70f, 150f), 4);
            BeastBreakable rightPincer = builder.Breakable(builder.Polygon("Right Pincer", armBone.transform,
                new Vector2(160f, 40f), 3, 70f, 30f), 4);

            builder.Attack(AttackName, null, BeastPrefabBuilder.Rect(-1450f, 700f, 1450f, 1180f),
                armCore.GetComponent<Entity>());

            // What the brain's fields point at.
            brain.frontArea = builder.Area("Front Area", null, BeastPrefabBuilder.Rect(-1500f, 0f, 1500f, 1200f));
            brain.behindArea = builder.Area("Behind Area", null, BeastPrefabBuilder.Rect(-1500f, -1200f, 1500f, 0f));
            brain.torsoCore = torsoCore;
            brain.armBone = armBone;
            brain.possibleTriggerTiles = new List<Tile>
            {
                horn.GetComponent<Tile>(), leftPincer.GetComponent<Tile>(), rightPincer.GetComponent<Tile>()
            };
            brain.doSpawnBeast = false;
            brain.spawnAt = builder.AddObject("Spawn At", null, new Vector2(0f, 650f)).transform;
            brain.doSpawnTest = false;

            builder.SetSpawnPoints(new Vector2(-1100f, -900f), new Vector2(1100f, -900f), new Vector2(0f, -950f),
                new Vector2(-1150f, -350f), new Vector2(1150f, -350f));

            return builder.Finish(key, Controller());
        }

        private static RuntimeAnimatorController Controller()
        {
            var controller = new RuntimeAnimatorController();
            controller.AddState("Emerge", 4f, false, "Turn");
            controller.AddState("Turn", 3f, true)
                .AddEvent(0.5f, BeastClips.TurnSetUp)
                .AddEvent(1.4f, BeastClips.CustomEvent, "Raise Horn")
                .AddEvent(1.6f, BeastClips.TriggerAttack, AttackName)
                .AddEvent(2.2f, BeastClips.TurnResolved)
                .AddBehaviour(ZoneActiveCurve.Create(AttackName, 0.3f, 2.2f));
            BeastClips.AddStunned(controller, "Turn");
            return controller;
        }
    }
}
