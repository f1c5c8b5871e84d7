// The example host's prefab builder (it plays the part of Unity's prefab assets): the Rigged Shark, a beast with
// the RiggedSharkBrain, which plans from the avatar's area of the arena ("Center Snaps" in the centre, "Corner
// Bite" in the south, "Tail Strike" elsewhere, "Cross Attack" when the part that would strike is dead), mirrors
// its rig (FlipConstraint) towards the avatar, and during set-up turns a dorsal or tail scale into a trigger tile:
// killing it opens the attack ("Open Corner Bite" / "Open Tail Strike": the beast resolves without striking) and
// gives the avatar an action and an ammo. Everything sits under the "Rig": two body bones (core, dorsal scale,
// belly scale each), a gill scale between them, the tail bone (round core, fin scale) and a snout barrier (a
// half-circle tile); the four attack zones flip with it. The first dorsal scale carries a TriggerTile from the
// prefab on, which the brain wires when it plans a corner bite.
using BeastBreaker.Animation;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Brains;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Beasts.Tiles;
using BeastBreaker.Data;
using UnityEngine;

namespace BeastBreaker.Example
{
    internal static class RiggedSharkPrefab
    {
        public const string CornerBite = "Corner Bite";
        public const string CenterSnaps = "Center Snaps";
        public const string TailStrike = "Tail Strike";
        public const string CrossAttack = "Cross Attack";

        public static BeastIdentity Build(string key)
        {
            var builder = new BeastPrefabBuilder("Rigged Shark", "Sea");
            Beast beast = builder.beast;
            beast.displayName = "Reef Shark";
            beast.baseStr = 1;
            beast.strPerLevel = 0.2f;
            beast.baseDef = 2;
            beast.defPerLevel = 0.3f;
            beast.baseAgg = 11;
            beast.aggPerLevel = -0.15f;
            beast.thornDamage = 1;
            beast.arenaSize = 3500f;
            RiggedSharkBrain brain = builder.AddBrain<RiggedSharkBrain>();

            GameObject rig = builder.AddObject("Rig", null, Vector2.zero);
            FlipConstraint flip = rig.AddComponent<FlipConstraint>();
            flip.data = new FlipConstraint.FlipConstraintData { constrainedObject = null };
            Transform rigTransform = rig.transform;

            BeastBone bodyBone1 = builder.AddBone("Body Bone 1", rigTransform, new Vector2(-220f, 0f));
            BeastCore coreBody1 = builder.Core(builder.Polygon("Core Body 1", bodyBone1.transform, Vector2.zero, 6,
                100f), 10, true);
            BeastScale dorsalScale1 = builder.Scale(builder.Polygon("Dorsal Scale 1", bodyBone1.transform,
                new Vector2(0f, 180f), 6, 85f), 3);
            builder.Scale(builder.Polygon("Belly Scale 1", bodyBone1.transform, new Vector2(0f, -180f), 6, 85f), 3);

            BeastBone bodyBone2 = builder.AddBone("Body Bone 2", rigTransform, new Vector2(200f, 0f));
            BeastCore coreBody2 = builder.Core(builder.Polygon("Core Body 2", bodyBone2.transform, Vector2.zero, 6,
                100f), 10, true);
            BeastScale dorsalScale2 = builder.Scale(builder.Polygon("Dorsal Scale 2", bodyBone2.transform,
                new Vector2(0f, 180f), 6, 85f), 3);
            builder.Scale(builder.Polygon("Belly Scale 2", bodyBone2.transform, new Vector2(0f, -180f), 6, 85f), 3);

            builder.Scale(builder.Polygon("Gill Scale", rigTransform, new Vector2(-10f, 0f), 6, 80f), 2);

            BeastBone tailBone = builder.AddBone("Tail Bone", rigTransform, new Vector2(560f, 0f));
            bodyBone2.linkedBones.Add(tailBone);
            BeastCore coreTail = builder.Core(builder.Circle("Core Tail", tailBone.transform, Vector2.zero, 70f), 8,
                true);
            BeastScale tailScale1 = builder.Scale(builder.Polygon("Tail Scale 1", tailBone.transform,
                new Vector2(170f, 0f), 3, 90f), 3);

            // The snout: a half disc facing west.
            TileShape_Circle snout = builder.Circle("Snout Barrier", rigTransform, new Vector2(-340f, 0f), 90f);
            snout.degrees = 180;
            snout.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
            builder.Barrier(snout);

            // A trigger tile placed by the designer; the brain sets its callback when it plans a corner bite.
            TriggerTile trigger = dorsalScale1.gameObject.AddComponent<TriggerTile>();
            trigger.triggerCondition = TriggerCondition.OnDeath;
            trigger.triggerEvent = TriggerEventType.CustomCallback;

            // The zones as they are unflipped: the bite takes the south-west, the tail the north-east.
            builder.Attack(CornerBite, rigTransform, BeastPrefabBuilder.Rect(-1750f, -1400f, 0f, 0f),
                coreBody1.GetComponent<Entity>());
            builder.Attack(CenterSnaps, rigTransform, BeastPrefabBuilder.Rect(-875f, -700f, 875f, 700f),
                coreBody2.GetComponent<Entity>());
            builder.Attack(TailStrike, rigTransform, BeastPrefabBuilder.Rect(0f, 0f, 1750f, 1400f),
                coreTail.GetComponent<Entity>());
            // The cross strikes while any of the cores lives.
            BeastAttack cross = builder.Attack(CrossAttack, rigTransform, CrossZone(300f, 1750f, 1400f),
                coreBody1.GetComponent<Entity>(), coreBody2.GetComponent<Entity>(), coreTail.GetComponent<Entity>());
            cross.numAttackingEntitiesNecessary = 1;

            brain.flipConstraint = flip;
            brain.dorsalScale1 = dorsalScale1;
            brain.coreBody1 = coreBody1;
            brain.tailScale1 = tailScale1;
            brain.coreTail = coreTail;
            brain.dorsalScale2 = dorsalScale2;
            brain.coreBody2 = coreBody2;

            builder.SetSpawnPoints(new Vector2(-1300f, -1050f), new Vector2(1300f, -1050f), new Vector2(-1300f, 1050f),
                new Vector2(1300f, 1050f), new Vector2(0f, -1100f));

            return builder.Finish(key, Controller());
        }

        // A plus sign through the centre, `half` wide each way, out to the arena's edges.
        private static Vector3[] CrossZone(float half, float right, float top)
        {
            return new[]
            {
                new Vector3(-half, top), new Vector3(half, top), new Vector3(half, half), new Vector3(right, half),
                new Vector3(right, -half), new Vector3(half, -half), new Vector3(half, -top),
                new Vector3(-half, -top), new Vector3(-half, -half), new Vector3(-right, -half),
                new Vector3(-right, half), new Vector3(-half, half)
            };
        }

        private static RuntimeAnimatorController Controller()
        {
            var controller = new RuntimeAnimatorController();
            controller.AddState("Idle", 1.5f, true);
            BeastClips.AttackState(controller, CornerBite, CornerBite, "Rig/" + CornerBite, "Idle");
            BeastClips.AttackState(controller, CenterSnaps, CenterSnaps, "Rig/" + CenterSnaps, "Idle");
            BeastClips.AttackState(controller, TailStrike, TailStrike, "Rig/" + TailStrike, "Idle");
            BeastClips.AttackState(controller, CrossAttack, CrossAttack, "Rig/" + CrossAttack, "Idle");
            BeastClips.OpenedState(controller, "Open Corner Bite", "Idle");
            BeastClips.OpenedState(controller, "Open Tail Strike", "Idle");
            BeastClips.AddStunned(controller, "Idle");
            controller.AddTrigger("Play Corner Bite", CornerBite);
            controller.AddTrigger("Play Center Snaps", CenterSnaps);
            controller.AddTrigger("Play Tail Strike", TailStrike);
            controller.AddTrigger("Play Cross Attack", CrossAttack);
            controller.AddTrigger("Open Corner Bite", "Open Corner Bite");
            controller.AddTrigger("Open Tail Strike", "Open Tail Strike");
            return controller;
        }
    }
}
