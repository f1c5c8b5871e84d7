// The example host's prefab builder for the avatar (it plays the part of Unity's prefab assets): the avatar with its
// entity, projectile, pickup collector, animator and view, and the aim view that every projectile shows while it is
// aimed.
using BeastBreaker.Effects;
using BeastBreaker.Pickups;
using BeastBreaker.Player;
using TMPro;
using UnityEngine;
using Avatar = BeastBreaker.Player.Avatar;

namespace BeastBreaker.Example
{
    public static partial class PlayerPrefabs
    {
        private static void BuildAvatar(Kit kit)
        {
            GameObject root = EngineHost.CreatePrefab("Avatar");
            root.layer = AvatarLayer;
            root.tag = "Player";

            // Order matters as in Unity's inspector: each component wakes after the ones above it.
            Entity entity = root.AddComponent<Entity>();
            entity.team = EntityTeam.PLAYERS;

            Projectile projectile = root.AddComponent<Projectile>();
            projectile.shootModifications = new Projectile.ShootModifications();
            projectile.aimViewPrefab = kit.aimView;
            projectile.startRadius = 50;
            projectile.defaultSortingLayer = "Avatar";
            // The view turns the body; the avatar's own transform keeps still.
            projectile.rotateTransform = false;
            projectile.postMovePause = 0.2f;

            Avatar avatar = root.AddComponent<Avatar>();
            avatar.startingHealth = 5;
            avatar.startingSpeed = 10;
            avatar.startingActions = 2;
            avatar.startingAmmo = 3;
            avatar.startMaxCharge = 50;
            avatar.startingPickupRadius = 1f;
            avatar.damageShake = kit.damageShake;
            avatar.blockedShake = kit.blockedShake;

            PickupCollector collector = root.AddComponent<PickupCollector>();
            collector.pickupMask = 1 << PickupLayer;

            // No collider: nothing in the game reads one on the avatar (its moves are circle casts of the projectile's
            // radius).

            Animator animator = root.AddComponent<Animator>();
            animator.runtimeAnimatorController = BuildAvatarController();

            // The rig the view turns and stretches: root1 turns to the move, root2 turns back so the body stays up.
            Transform root1 = EngineHost.CreatePrefab("Root1", root.transform).transform;
            Transform root2 = EngineHost.CreatePrefab("Root2", root1).transform;
            AddSprite("Body", root2, new Color(0.95f, 0.85f, 0.6f), 100f);
            Transform lookBone = EngineHost.CreatePrefab("LookBone", root2).transform;
            lookBone.localPosition = new Vector3(0f, 20f, 0f);
            Transform aimBone = EngineHost.CreatePrefab("AimBone", root2).transform;
            aimBone.localPosition = new Vector3(10f, 0f, 0f);
            GameObject emptyHand = AddSprite("EmptyHand", aimBone, Color.white, 20f).gameObject;
            GameObject fullHand = AddSprite("FullHand", aimBone, Color.white, 20f).gameObject;
            fullHand.SetActive(false);
            Transform step1 = EngineHost.CreatePrefab("StepPlacement1", root.transform).transform;
            step1.localPosition = new Vector3(-15f, -40f, 0f);
            Transform step2 = EngineHost.CreatePrefab("StepPlacement2", root.transform).transform;
            step2.localPosition = new Vector3(15f, -40f, 0f);

            AvatarView view = root.AddComponent<AvatarView>();
            view.root1 = root1;
            view.root2 = root2;
            view.lookBone = lookBone;
            view.aimBone = aimBone;
            view.emptyHandGameObject = emptyHand;
            view.fullHandGameObject = fullHand;
            view.stepPlacement1 = step1;
            view.stepPlacement2 = step2;
            view.stepEffectPrefab = BuildStepEffect();

            EngineHost.RegisterAsset(AvatarKey, root);
        }

        // The clips AvatarView triggers: run while moving, stop facing the way it went, crawl out of overlaps, die.
        private static RuntimeAnimatorController BuildAvatarController()
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            controller.name = "Avatar";
            controller.AddState("Idle", 1f, true);
            controller.AddState("Run", 0.4f, true);
            controller.AddState("StopSide", 0.2f, false, "Idle");
            controller.AddState("StopUp", 0.2f, false, "Idle");
            controller.AddState("StopDown", 0.2f, false, "Idle");
            controller.AddState("Crawl", 0.4f, true);
            controller.AddState("StopCrawl", 0.2f, false, "Idle");
            controller.AddState("Die", 0.5f, false);
            foreach (string state in new[] { "Idle", "Run", "StopSide", "StopUp", "StopDown", "Crawl", "StopCrawl", "Die" })
            {
                controller.AddTrigger(state, state);
            }
            return controller;
        }

        // A footprint left at each step; it fades and destroys itself.
        private static StepEffect BuildStepEffect()
        {
            GameObject root = EngineHost.CreatePrefab("Step");
            StepEffect step = root.AddComponent<StepEffect>();
            step.stepSprite = AddSprite("Print", root.transform, new Color(0.3f, 0.25f, 0.2f, 0.3f), 20f);
            return step;
        }

        // What a projectile shows while aimed: the aim line (from a pool), the bounce arrow, the steps left after the
        // bounce, the no-move marker and the previews of its areas of effect.
        private static void BuildAimView(Kit kit)
        {
            GameObject linePrefab = EngineHost.CreatePrefab("AimLine");
            LineRenderer lineRenderer = linePrefab.AddComponent<LineRenderer>();
            lineRenderer.positionCount = 2;
            linePrefab.AddComponent<AimLine>();

            GameObject root = EngineHost.CreatePrefab("AimView");
            AimView aim = root.AddComponent<AimView>();
            // AimView requires an AreaOfEffect; this one has no collider and looks at no layer.
            root.GetComponent<AreaOfEffect>().layerMask = 0;

            GameObject remainder = EngineHost.CreatePrefab("RemainderLine", root.transform);
            aim.remainderLine = remainder.AddComponent<LineRenderer>();
            aim.remainderLine.positionCount = 2;

            aim.arrow = AddSprite("BounceArrow", root.transform, Color.white, 30f).gameObject;
            aim.arrow.SetActive(false);
            aim.noMoveDisplay = AddSprite("NoMove", root.transform, new Color(1f, 1f, 1f, 0.5f), 60f).gameObject;
            aim.noMoveDisplay.SetActive(false);

            GameObject remaining = EngineHost.CreatePrefab("Remaining", root.transform);
            aim.remainingField = remaining.AddComponent<TextMeshPro>();

            aim.solidMaterial = new Material(Shader.Find("Sprites/Default"));
            aim.solidMaterial.name = "AimSolid";
            aim.dottedMaterial = new Material(Shader.Find("Sprites/Default"));
            aim.dottedMaterial.name = "AimDotted";

            GameObject lines = EngineHost.CreatePrefab("Lines", root.transform);
            PrefabPool pool = lines.AddComponent<PrefabPool>();
            pool.prefab = linePrefab;
            pool.parent = lines.transform;
            aim.linePool = pool;

            kit.aimView = aim;
            EngineHost.RegisterAsset("Assets/Battle/Avatar/AimView.prefab", root);
        }
    }
}
