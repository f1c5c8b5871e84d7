// The example host (it plays Unity's part): the battle scene. Unity would load it from the scene asset; here
// BattleScene.Build makes the prefabs (the beasts', the player's, the UI's and the arena backgrounds') and registers
// a builder under the battle scene's name, which SceneManager.LoadScene runs: it makes the scene's objects, sets
// their fields as the scene asset would hold them, and activates them.
using System.Linq;
using BeastBreaker.AssetManagement;
using BeastBreaker.Arenas;
using BeastBreaker.Arenas.Background;
using BeastBreaker.Battle;
using BeastBreaker.Battle.Consumables;
using BeastBreaker.Battle.Essences;
using BeastBreaker.Battle.TileModifiers;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.DamageZones;
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using BeastBreaker.DebugTools;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.StatusEffects;
using BeastBreaker.Player.Weapons;
using BeastBreaker.Resources;
using BeastBreaker.Shared;
using BeastBreaker.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace BeastBreaker.Example.Host
{
    /// <summary>
    /// Two stages share the static state in this class: Build stores the options, seeds Random when
    /// asked, builds every prefab set and keeps the beasts, arena backgrounds and UI prefabs, and
    /// Open, ChosenBeasts and the registered builder all read that state, so Build has to run
    /// first. Open either loads the scene by name or first starts a new game and hands the
    /// transitioner the scene data that Open assembles from the options. The builder creates the
    /// root objects inactive and fills in every field, including both the TestSetup and the
    /// BattleSetup entry points. It then records the objects in current and activates the roots in
    /// a fixed order. Every UI position is measured in pixels from the canvas centre, using the
    /// layout constants below.
    /// </summary>
    public static class BattleScene
    {
        // Canvas layout, in screen pixels from the screen's centre (1920 x 1080): the playfield (where the arena
        // shows) in the middle, the beast's views on the right, the avatar's on the left, the abilities below.
        public const float PlayfieldX = 0f;
        /// <summary>
        /// The playfield's centre sits 60 px above the screen centre; BuildChoiceView reuses
        /// PlayfieldX and PlayfieldY so the choice panel is centred on the playfield too.
        /// </summary>
        public const float PlayfieldY = 60f;
        /// <summary>
        /// Width and height are given both to FightView and to its Playfield child, so the two
        /// rects coincide.
        /// </summary>
        public const float PlayfieldWidth = 1200f;
        public const float PlayfieldHeight = 960f;
        /// <summary>
        /// The side columns are 340 px wide in every use, so a column centred at ±780 spans 610 to
        /// 950 px from the centre, inside the 960 px half-width of a 1920 px screen.
        /// </summary>
        private const float LeftX = -780f;
        private const float RightX = 780f;
        /// <summary>
        /// Ability views are 110 px tall, so a row at -480 spans -535 to -425, just inside the -540
        /// bottom edge of a 1080 px screen.
        /// </summary>
        private const float BarY = -480f;

        // Where the player's prefabs (example/Prefabs/Player) register the Cracked modifier.
        public const string CrackedModifierKey = "Assets/Battle/TileModifiers/Cracked.prefab";

        /// <summary>
        /// The name is computed on each read, so the registration in Build and the load in Open
        /// always use the same transitioner name.
        /// </summary>
        public static string sceneName => SceneTransitioner.GetSceneName(SceneTransitioner.SceneID.BATTLE);

        /// <summary>
        /// These are assigned only in Build; Open, ChosenBeasts, Consumables and the scene builder
        /// read them and depend on Build having run first.
        /// </summary>
        public static HostOptions options { get; private set; }
        public static BeastIdentity[] beasts { get; private set; }
        public static ArenaBackground[] arenaBackgrounds { get; private set; }
        public static UiPrefabs uiPrefabs { get; private set; }

        /// <summary>
        /// The objects of the battle scene last built (null before).
        /// </summary>
        public static BattleSceneObjects current { get; private set; }

        /// <summary>
        /// Builds the prefabs and registers the battle scene's builder. Callable again after EngineHost.Reset().
        /// </summary>
        public static void Build(HostOptions options)
        {
            // Clearing current means a rebuild never reports objects from a scene that was built
            // before it.
            BattleScene.options = options;
            current = null;

            // Stands in for the project's Tags and Layers settings.
            foreach (GameLayer layer in System.Enum.GetValues(typeof(GameLayer)))
            {
                // Each GameLayer value gets its enum name as the layer name at its integer index,
                // so name-based layer lookups resolve, including the Wall layer that Wall assigns.
                LayerMask.SetLayerName((int)layer, layer.ToString());
            }

            // Random is seeded only when a seed is given, so without a seed the default random
            // state is left alone.
            if (options.seed.HasValue)
            {
                // Seeding happens before the prefabs and the scene are built, so the same seed
                // gives the same Random sequence from this point on.
                Random.InitState(options.seed.Value);
            }

            // The player's first: a beast part's PickupDropper points at the shard pickup.
            PlayerPrefabs.Build();
            // The identities are kept for ChosenBeasts, BeastName and the TestSetup's list of
            // possible beasts.
            beasts = BeastPrefabs.Build();
            uiPrefabs = UiPrefabs.Build();
            arenaBackgrounds = ArenaBackgroundPrefabs.Build();

            // Only the callback is registered here; no scene object exists until
            // SceneManager.LoadScene runs BuildScene under this name.
            EngineHost.RegisterScene(sceneName, BuildScene);
        }

        /// <summary>
        /// Opens the battle scene: plainly (its TestSetup waits for its "Test Setup" button), or with --battle-setup
        /// through SceneTransitioner, which hands BattleSetup the scene data an encounter would.
        /// </summary>
        public static void Open()
        {
            // Without --battle-setup the scene loads with no game data prepared, and the player
            // starts through TestSetup instead.
            if (!options.battleSetup)
            {
                SceneManager.LoadScene(sceneName);
                return;
            }

            // Only the first allowed beast is used; with no --beast this is beasts[0], and an
            // unknown --beast throws from ChosenBeasts before any game state changes.
            BeastIdentity identity = ChosenBeasts()[0];

            // NewGame runs before the avatar data is read, so the equipment changed below belongs
            // to the fresh game.
            GlobalGameData.I.NewGame();
            AvatarEquipment equipment = GlobalGameData.I.avatarData.equipment;
            // The selected weapon and the equipped item both come from options.weapon, so the
            // battle opens with that weapon's equipment.
            equipment.selectedWeapon = options.weapon;
            equipment.Equip(options.weapon, PlayerPrefabs.GetEquipment(options.weapon));

            // The strong essence flag maps to strength 2 and the plain one to 1; the beast's stats
            // are built for options.level.
            var trackingData = new TrackingData
            {
                beastIdentity = identity,
                beastStats = new BeastStats(identity, options.level),
                essenceType = options.essence,
                essenceStrength = options.strongEssence ? 2 : 1,
                consumables = Consumables(),
                didPlayerStartFight = options.playerStarted,
            };
            // The expedition data carries only a fixed renown reward of 1000.
            var expeditionData = new ExpeditionData
            {
                renownReward = 1000
            };

            // The transitioner loads the battle scene, which runs BuildScene, and the SceneData
            // built here is what BattleSetup then receives.
            SceneTransitioner.I.TransitionToScene(SceneTransitioner.SceneID.BATTLE, new SceneData(trackingData, expeditionData));
        }

        /// <summary>
        /// The beasts that --beast allows (a name: the identity's or the beast's; or an index), else all.
        /// </summary>
        public static BeastIdentity[] ChosenBeasts()
        {
            // A null or empty --beast returns the stored array itself, not a copy.
            if (string.IsNullOrEmpty(options.beast))
            {
                return beasts;
            }

            // A numeric value is always taken as an index, so a beast whose name is all digits
            // cannot be chosen by name; for example "1" gives beasts[1], and "-1" throws.
            if (int.TryParse(options.beast, out int index))
            {
                if (index < 0 || index >= beasts.Length)
                {
                    // The message lists every beast's name through BeastName, so the caller can
                    // see the valid choices.
                    throw new System.ArgumentException($"no beast {index}; there are {beasts.Length}: {string.Join(", ", beasts.Select(BeastName))}");
                }

                return new[] { beasts[index] };
            }

            // Beasts are tried in array order and the first match wins; each identity's battle
            // prefab is loaded to compare its names.
            foreach (BeastIdentity identity in beasts)
            {
                Beast prefab = identity.battlePrefab.LoadAssetAsync().Result;
                // The match is case-insensitive against the identity's name, the prefab's display
                // name or the prefab's object name; when the prefab is null, only the identity's
                // name can match.
                if (Same(identity.name, options.beast) || (prefab != null && (Same(prefab.displayName, options.beast) || Same(prefab.name, options.beast))))
                {
                    return new[] { identity };
                }
            }

            // Reached only when neither an index nor any name matched.
            throw new System.ArgumentException($"no beast '{options.beast}'; the beasts are: {string.Join(", ", beasts.Select(BeastName))}");
        }

        public static string BeastName(BeastIdentity identity)
        {
            Beast prefab = identity.battlePrefab.LoadAssetAsync().Result;
            // The prefab's display name is preferred, with the identity's name as a fallback when
            // the prefab is null.
            return prefab != null ? prefab.displayName : identity.name;
        }

        private static bool Same(string a, string b)
        {
            // Ordinal comparison ignoring case, so "wolf" equals "WOLF" whatever the current
            // culture is.
            return string.Equals(a, b, System.StringComparison.OrdinalIgnoreCase);
        }

        private static ConsumableData[] Consumables()
        {
            // Callers never get null: disabled consumables or a missing PlayerPrefabs list both
            // give an empty array.
            return options.consumables && PlayerPrefabs.consumables != null ? PlayerPrefabs.consumables : new ConsumableData[0];
        }

        // ---------------------------------------------------------------------------------------------------
        // The scene
        // ---------------------------------------------------------------------------------------------------

        private static void BuildScene()
        {
            // The roots are built inactive and only activated at the end, so no Awake runs on a
            // component whose fields are still unset.
            Ui ui = Ui.Scene;
            var scene = new BattleSceneObjects();

            // Game manager, world clock, camera rig, stamps, event system.
            GameObject gameManagerObject = ui.Root("GameManager", false);
            scene.gameManager = gameManagerObject.AddComponent<GameManager>();

            GameObject worldObject = ui.Root("World", false);
            worldObject.AddComponent<World>();

            GameObject cameraRig = ui.Root("WorldCamera", false);
            scene.worldCamera = cameraRig.AddComponent<WorldCamera>();
            GameObject cameraObject = ui.Child("Camera", cameraRig.transform);
            // The MainCamera tag lets Camera.main find this camera.
            cameraObject.tag = "MainCamera";
            scene.camera = cameraObject.AddComponent<Camera>();
            // The WorldCamera component lives on the rig, while the Camera is on its child; the
            // rig is handed that child camera.
            scene.worldCamera.camera = scene.camera;

            GameObject stampObject = ui.Root("VoStampManager", false);
            stampObject.AddComponent<VoStampManager>();

            GameObject eventSystemObject = ui.Root("EventSystem", false);
            scene.eventSystem = eventSystemObject.AddComponent<EventSystem>();

            // Fight manager with its arena and stat tracker.
            GameObject fightManagerObject = ui.Root("FightManager", false);
            scene.fightManager = fightManagerObject.AddComponent<FightManager>();
            // The stat tracker sits on the FightManager's own object.
            scene.fightManager.battleStatTracker = fightManagerObject.AddComponent<BattleStatTracker>();
            GameObject arenaObject = ui.Child("Arena", fightManagerObject.transform);
            scene.arena = arenaObject.AddComponent<Arena>();
            // The four walls are 2D box colliders on the Wall layer, tagged Arena, with default
            // collider sizes.
            scene.arena.topWall = Wall("TopWall", arenaObject.transform);
            scene.arena.bottomWall = Wall("BottomWall", arenaObject.transform);
            scene.arena.leftWall = Wall("LeftWall", arenaObject.transform);
            scene.arena.rightWall = Wall("RightWall", arenaObject.transform);
            scene.fightManager.arena = scene.arena;

            // The arena's background: the spawner puts one of the backgrounds under it when it wakes.
            GameObject backgroundObject = ui.Root("ArenaBackgroundSpawner", false);
            // The spawner receives every background built in Build; it makes the choice among them
            // itself.
            backgroundObject.AddComponent<ArenaBackgroundSpawner>().backgrounds = arenaBackgrounds;

            scene.gameManager.fightManager = scene.fightManager;
            // The GameManager gets the Camera component, not the WorldCamera rig.
            scene.gameManager.worldCamera = scene.camera;

            // The UI.
            GameObject canvasObject = ui.Root("Canvas", true);
            scene.canvas = canvasObject.AddComponent<Canvas>();
            // Overlay mode draws the canvas over the screen without a camera.
            scene.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            RectTransform canvasRect = canvasObject.GetComponent<RectTransform>();
            // Sizing the canvas to the screen and placing it at half the screen (960, 540 on 1920
            // x 1080) puts its origin at the screen centre, which is what the layout constants
            // measure from.
            canvasRect.sizeDelta = new Vector2(Screen.width, Screen.height);
            canvasRect.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

            // BuildFightViews also fills scene.damageZones, so it needs the scene object and not
            // only the canvas.
            scene.fightViewController = BuildFightViews(ui, canvasRect, scene);
            scene.choiceViewController = BuildChoiceView(ui, canvasRect);

            // Every weapon controller gets its own full-screen rect under this shared container.
            RectTransform weapons = ui.Rect("Weapons", canvasRect, 0f, 0f, Screen.width, Screen.height);
            scene.sword = BuildWeapon<SwordViewController, PlayerAbilityView>(ui, weapons, "SwordViewController");
            scene.bow = BuildWeapon<BowViewController, PlayerAbilityView>(ui, weapons, "BowViewController");
            scene.dagger = BuildWeapon<DaggerViewController, DaggerAbilityView>(ui, weapons, "DaggerViewController");
            scene.hammer = BuildWeapon<HammerViewController, HammerAbilityView>(ui, weapons, "HammerViewController");
            scene.spellbook = BuildWeapon<SpellbookViewController, PlayerAbilityView>(ui, weapons, "SpellbookViewController");
            // This has to follow all five BuildWeapon calls, because it reads scene.sword through
            // scene.spellbook.
            WireWeaponDisplays(ui, scene);

            RectTransform debugToolsRect = ui.Rect("BattleDebugTools", canvasRect, 0f, 0f, 0f, 0f);
            // The debug tools rect has zero size; the prefab it needs is set through Ui.SetField
            // under the field name "viewControllerPrefab".
            scene.debugTools = debugToolsRect.gameObject.AddComponent<BattleDebugTools>();
            Ui.SetField(scene.debugTools, "viewControllerPrefab", uiPrefabs.debugTools);

            // The two ways in: the test setup's button, and the scene data of an encounter.
            var avatarPrefab = new AssetReferenceAvatar(PlayerPrefabs.AvatarKey);

            // TestSetup is handed loaded objects picked from the options, while BattleSetup below
            // is given references for all six essences and picks one from the scene data.
            GameObject testSetupObject = ui.Root("TestSetup", false);
            scene.testSetup = testSetupObject.AddComponent<TestSetup>();
            scene.testSetup.level = options.level;
            scene.testSetup.avatarPrefab = avatarPrefab;
            // ChosenBeasts can throw here, which stops the build before any root is activated.
            scene.testSetup.possibleBeasts = ChosenBeasts();
            // ToArray copies the condition lists, so the setup keeps the values the options held
            // at build time.
            scene.testSetup.strongVsConditions = options.strongVs.ToArray();
            scene.testSetup.weakVsConditions = options.weakVs.ToArray();
            // The essence is loaded now from the same key scheme BattleSetup uses, for
            // options.essence and the strong flag.
            scene.testSetup.essencePrefab = LoadEssence(options.essence, options.strongEssence);
            scene.testSetup.consumables = Consumables();
            // The test setup gets exactly one equipment item, the one for options.equipment.
            scene.testSetup.equipment = new[] { PlayerPrefabs.GetEquipment(options.equipment) };
            scene.testSetup.choiceViewController = scene.choiceViewController;
            scene.testSetup.swordViewController = scene.sword;
            scene.testSetup.bowViewController = scene.bow;
            scene.testSetup.daggerViewController = scene.dagger;
            scene.testSetup.hammerViewController = scene.hammer;
            scene.testSetup.spellbookViewController = scene.spellbook;

            GameObject battleSetupObject = ui.Root("BattleSetup", false);
            scene.battleSetup = battleSetupObject.AddComponent<BattleSetup>();
            scene.battleSetup.avatarPrefab = avatarPrefab;
            scene.battleSetup.swordViewController = scene.sword;
            scene.battleSetup.bowViewController = scene.bow;
            scene.battleSetup.daggerViewController = scene.dagger;
            scene.battleSetup.hammerViewController = scene.hammer;
            scene.battleSetup.spellbookViewController = scene.spellbook;
            // Each essence type gets a plain and a strong reference, keyed the same way
            // PlayerPrefabs registers them.
            scene.battleSetup.acidEssence = new AssetReferenceEssence(PlayerPrefabs.EssenceKey(EssenceType.Acid, false));
            scene.battleSetup.acidStrongEssence = new AssetReferenceEssence(PlayerPrefabs.EssenceKey(EssenceType.Acid, true));
            scene.battleSetup.explosiveEssence = new AssetReferenceEssence(PlayerPrefabs.EssenceKey(EssenceType.Explosive, false));
            scene.battleSetup.explosiveStrongEssence = new AssetReferenceEssence(PlayerPrefabs.EssenceKey(EssenceType.Explosive, true));
            scene.battleSetup.poisonEssence = new AssetReferenceEssence(PlayerPrefabs.EssenceKey(EssenceType.Poison, false));
            scene.battleSetup.poisonStrongEssence = new AssetReferenceEssence(PlayerPrefabs.EssenceKey(EssenceType.Poison, true));

            // current is assigned before activation, so it is already set while the components'
            // Awake and OnEnable run.
            current = scene;

            // Activate in the scene's order: Awake and OnEnable run now, Start before the first frame's Update.
            gameManagerObject.SetActive(true);
            worldObject.SetActive(true);
            cameraRig.SetActive(true);
            stampObject.SetActive(true);
            eventSystemObject.SetActive(true);
            fightManagerObject.SetActive(true);
            backgroundObject.SetActive(true);
            canvasObject.SetActive(true);
            // The two setup objects are activated last, after every object they hold a reference
            // to.
            testSetupObject.SetActive(true);
            battleSetupObject.SetActive(true);
        }

        private static BoxCollider2D Wall(string name, Transform parent)
        {
            GameObject wall = Ui.Scene.Child(name, parent);
            // The layer value comes from GameLayer, whose names Build registered.
            wall.layer = (int)GameLayer.Wall;
            wall.tag = "Arena";
            return wall.AddComponent<BoxCollider2D>();
        }

        private static Essence LoadEssence(EssenceType type, bool strong)
        {
            var asset = EngineHost.GetAsset(PlayerPrefabs.EssenceKey(type, strong));
            // The asset may be stored as a GameObject, giving its Essence component, or as an
            // Essence itself; anything else yields null through the "as" cast.
            return asset is GameObject go ? go.GetComponent<Essence>() : asset as Essence;
        }

        // ---------------------------------------------------------------------------------------------------
        // Fight views: the playfield, the beast's stats, flee counter, conditions, tile modifiers, damage flash,
        // fight-over panel.
        // ---------------------------------------------------------------------------------------------------

        private static FightViewController BuildFightViews(Ui ui, RectTransform canvasRect, BattleSceneObjects scene)
        {
            // The playfield sits at its parent's origin: FightViewController finds its centre through the parent.
            RectTransform fightViewRect = ui.Rect("FightView", canvasRect, PlayfieldX, PlayfieldY, PlayfieldWidth, PlayfieldHeight);
            // The FightView sits on the playfield-sized rect that BuildFightViews places at the
            // playfield position.
            FightView fightView = fightViewRect.gameObject.AddComponent<FightView>();
            // Placed at (0, 0) with the same size, the playfield covers its parent exactly.
            fightView.playfield = ui.Rect("Playfield", fightViewRect, 0f, 0f, PlayfieldWidth, PlayfieldHeight);

            // The controller's full-screen rect at the canvas origin gives the beast columns below
            // the same centre-based coordinates as the canvas.
            RectTransform controllerRect = ui.Rect("FightViewController", canvasRect, 0f, 0f, Screen.width, Screen.height);
            FightViewController controller = controllerRect.gameObject.AddComponent<FightViewController>();
            controller.view = fightView;
            controller.canvasTransform = canvasRect;
            controller.worldCamera = scene.worldCamera;
            controller.fightManager = scene.fightManager;

            // Beast stats (right column, top).
            RectTransform statsRect = ui.Rect("BeastStats", controllerRect, RightX, 400f, 340f, 240f);
            BeastStatsView stats = statsRect.gameObject.AddComponent<BeastStatsView>();
            // Stat rows go down from 100 in 35 px steps (60, 25, -10, -45, -80), with the name row
            // a little taller at 36 px.
            stats.nameText = ui.Text("Name", statsRect, 0f, 100f, 340f, 36f);
            stats.levelText = ui.Text("Level", statsRect, 0f, 60f, 340f, 30f);
            stats.elementText = ui.Text("Element", statsRect, 0f, 25f, 340f, 30f);
            stats.strengthText = ui.Text("Strength", statsRect, 0f, -10f, 340f, 30f);
            stats.defenseText = ui.Text("Defense", statsRect, 0f, -45f, 340f, 30f);
            stats.aggroText = ui.Text("Aggro", statsRect, 0f, -80f, 340f, 30f);
            controller.beastView = stats;

            // The flee counter sits under the stats block, its caption on the left and its value
            // on the right.
            RectTransform fleeRect = ui.Rect("FleeCounter", controllerRect, RightX, 250f, 340f, 40f);
            ui.Text("Caption", fleeRect, -100f, 0f, 140f, 40f, "Flee in");
            controller.fleeView = ui.ResourceView("Flee", fleeRect, 80f, 0f, 180f, 40f);

            // One condition view per condition (right column, middle).
            RectTransform conditions = ui.Rect("BeastConditions", controllerRect, RightX, 60f, 340f, 300f);
            // Each pair is a condition's normal and active label, matched by index to the types
            // array below.
            string[][] names =
            {
                new[] { "Anger", "Angry" },
                new[] { "Scar", "Scarred" },
                new[] { "Slow", "Slowed" },
                new[] { "Stun", "Stunned" },
                new[] { "Weakness", "Weakened" },
            };
            BeastConditionType[] types = { BeastConditionType.Anger, BeastConditionType.Scar, BeastConditionType.Slow, BeastConditionType.Stun, BeastConditionType.Weakness };
            // Rows fall at y = 120 - i * 60 (120, 60, 0, -60, -120); with 50 px views they span
            // ±145, inside the 300 px container's ±150.
            for (int i = 0; i < types.Length; i++)
            {
                BuildConditionView(ui, conditions, 120f - i * 60f, types[i], names[i][0], names[i][1]);
            }
            // The controller gets the container holding the five condition views, not the views
            // themselves.
            controller.beastConditionViewParent = conditions;

            // Tile modifiers (right column, below the conditions).
            RectTransform modifiersRect = ui.Rect("TileModifiers", controllerRect, RightX, -180f, 340f, 80f);
            TileModifierListView modifiers = modifiersRect.gameObject.AddComponent<TileModifierListView>();
            // The icon image is the hover target for the modifier view.
            Image crackedIcon = ui.Image("Cracked", modifiersRect, -130f, 0f, 60f, 60f);
            TileModifierView cracked = crackedIcon.gameObject.AddComponent<TileModifierView>();
            // The label does not catch raycasts, so pointer events pass through it to the icon.
            ui.Text("Label", crackedIcon.transform, 0f, 0f, 60f, 60f, "Cracked").raycastTarget = false;
            // The tooltip sits 180 px to the right of the icon and starts hidden; the view gets it
            // through the "tooltip" field.
            GameObject tooltip = ui.Text("Tooltip", crackedIcon.transform, 180f, 0f, 280f, 60f, "Cracked: hits on this tile deal bonus damage").gameObject;
            tooltip.SetActive(false);
            // The prefab can be null when it is missing; CrackedModifierPrefab then logs a warning
            // and null is set.
            Ui.SetField(cracked, "tileModifierPrefab", CrackedModifierPrefab());
            Ui.SetField(cracked, "tooltip", tooltip);
            // The list view knows only this one modifier view.
            Ui.SetField(modifiers, "modifierViews", new[] { cracked });
            controller.beastTileModifiersView = modifiers;

            // The damage zones' values (right column, below the modifiers), from a pool of value views.
            RectTransform zonesRect = ui.Rect("DamageZones", controllerRect, RightX, -280f, 340f, 80f);
            scene.damageZones = zonesRect.gameObject.AddComponent<DamageZonesView>();
            // The value views come from a PrefabPool built on the shared zone value prefab.
            scene.damageZones.viewPool = ui.Child("ViewPool", zonesRect).AddComponent<PrefabPool>();
            scene.damageZones.viewPool.prefab = uiPrefabs.zoneValueView.gameObject;
            // Pooled instances are parented to the zones rect.
            scene.damageZones.viewPool.parent = zonesRect;

            // The red flash over the screen when the avatar is hurt.
            Image flash = ui.Image("DamageFlash", controllerRect, 0f, 0f, Screen.width, Screen.height, false);
            // The flash starts fully transparent and non-interactable; the controller drives its
            // alpha through this CanvasGroup.
            controller.damageFlashGroup = flash.gameObject.AddComponent<CanvasGroup>();
            controller.damageFlashGroup.alpha = 0f;
            controller.damageFlashGroup.interactable = false;

            // Fight over (its panel shows when the fight ends).
            RectTransform fightOverRect = ui.Rect("FightOver", canvasRect, 0f, 0f, 0f, 0f);
            FightOverViewController fightOver = fightOverRect.gameObject.AddComponent<FightOverViewController>();
            // The result panel is centred at y 60, the playfield's centre, and starts hidden.
            Image panel = ui.Image("Panel", fightOverRect, 0f, 60f, 600f, 200f);
            fightOver.panel = panel.gameObject;
            fightOver.resultText = ui.Text("Result", panel.transform, 0f, 0f, 600f, 200f);
            panel.gameObject.SetActive(false);
            controller.fightOver = fightOver;

            return controller;
        }

        /// <summary>
        /// The Cracked modifier prefab that the player's abilities apply (TileModifierView knows the type by it).
        /// </summary>
        private static CrackedModifier CrackedModifierPrefab()
        {
            var asset = EngineHost.GetAsset(CrackedModifierKey) as GameObject;
            // A missing asset and a GameObject without a CrackedModifier both end up as null.
            CrackedModifier cracked = asset != null ? asset.GetComponent<CrackedModifier>() : null;
            if (cracked == null)
            {
                Debug.LogWarning($"No Cracked modifier prefab under '{CrackedModifierKey}'");
            }

            return cracked;
        }

        private static void BuildConditionView(Ui ui, Transform parent, float y, BeastConditionType type, string normal, string active)
        {
            // The background object is named after the condition's normal label.
            Image background = ui.Image(normal, parent, 0f, y, 340f, 50f, false);
            GameObject go = background.gameObject;
            Animator animator = go.AddComponent<Animator>();
            // Every condition view gets its own newly built controller.
            animator.runtimeAnimatorController = ConditionViewAnimator();
            BeastConditionView view = go.AddComponent<BeastConditionView>();
            view.conditionType = type;
            view.normalString = normal;
            view.activeString = active;
            view.icon = ui.Image("Icon", go.transform, -145f, 0f, 40f, 40f, false);
            view.bar = ui.Image("Bar", go.transform, 20f, -15f, 280f, 12f, false);
            // The percent bar is the Bar image's own rect.
            view.percentBar = view.bar.rectTransform;
            // Both anchors have x = 0, which pins the bar to its parent's left edge, while y from
            // 0 to 1 stretches it over the parent's full height.
            view.percentBar.anchorMin = new Vector2(0f, 0f);
            view.percentBar.anchorMax = new Vector2(0f, 1f);
            view.glow = ui.Image("Glow", go.transform, 0f, 0f, 340f, 50f, false);
            view.textField = ui.Text("Amount", go.transform, 60f, 8f, 200f, 30f);
            view.subtextField = ui.Text("Name", go.transform, -60f, 8f, 150f, 30f);

            // The alert sits 400 px left of the view and reads the active label with "!" added,
            // for example "Stunned!".
            TextMeshProUGUI alertText = ui.Text("Alert", go.transform, -400f, 0f, 400f, 80f, active + "!");
            alertText.raycastTarget = false;
            BeastConditionAlertView alert = alertText.gameObject.AddComponent<BeastConditionAlertView>();
            alert.textField = alertText;
            // The size rises from 0 to 1.2 by 0.3, then settles at 1 by the end.
            alert.sizeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, 1.2f), new Keyframe(1f, 1f));
            // The alpha stays at 1 until 0.7, then fades to 0 at 1.
            alert.alphaCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.7f, 1f), new Keyframe(1f, 0f));
            // The alert stays inactive until the alert view is used.
            alertText.gameObject.SetActive(false);
            view.alertView = alert;

            // Passing true includes inactive children, so the hidden alert text is covered as
            // well.
            foreach (TMP_Text text in go.GetComponentsInChildren<TMP_Text>(true))
            {
                text.raycastTarget = false;
            }
        }

        private static RuntimeAnimatorController ConditionViewAnimator()
        {
            var controller = new RuntimeAnimatorController();
            // Hidden, Normal and Glowing are given no following state, while ShowNormal and
            // ShowGlow pass to Normal and Glowing.
            controller.AddState("Hidden", 0.2f, true);
            controller.AddState("ShowNormal", 0.2f, false, "Normal");
            controller.AddState("Normal", 1f, true);
            controller.AddState("ShowGlow", 0.2f, false, "Glowing");
            controller.AddState("Glowing", 1f, true);
            // Each trigger jumps straight to its named state.
            controller.AddTrigger("Hide", "Hidden");
            controller.AddTrigger("ShowNormal", "ShowNormal");
            controller.AddTrigger("ShowGlow", "ShowGlow");
            return controller;
        }

        private static ChoiceViewController BuildChoiceView(Ui ui, RectTransform canvasRect)
        {
            // The choice panel is centred on the playfield using the same constants.
            RectTransform rect = ui.Rect("ChoiceView", canvasRect, PlayfieldX, PlayfieldY, 500f, 400f);
            ChoiceViewController view = rect.gameObject.AddComponent<ChoiceViewController>();
            view.titleText = ui.Text("Title", rect, 0f, 160f, 500f, 50f);
            view.titleText.raycastTarget = false;
            view.buttonContainer = ui.Rect("Buttons", rect, 0f, -20f, 500f, 300f);
            // Choice buttons are built from the shared button prefab into buttonContainer.
            view.buttonPrefab = uiPrefabs.button;
            return view;
        }

        // ---------------------------------------------------------------------------------------------------
        // Weapon view controllers: four ability views and the end-turn button in the bar below the playfield;
        // resources, essence, consumables and status effects in the left column.
        // ---------------------------------------------------------------------------------------------------

        private static T BuildWeapon<T, TAbilityView>(Ui ui, Transform parent, string name)
            where T : WeaponViewController
            where TAbilityView : PlayerAbilityView
        {
            RectTransform rect = ui.Rect(name, parent, 0f, 0f, Screen.width, Screen.height);
            T weapon = rect.gameObject.AddComponent<T>();
            // The CanvasGroup is added on the weapon's own object, next to its controller.
            weapon.canvasGroup = rect.gameObject.AddComponent<CanvasGroup>();

            weapon.abilityViews = new System.Collections.Generic.List<PlayerAbilityView>();
            // The views sit at x = -330 + i * 180 (-330, -150, 30, 210); at 170 px wide this
            // leaves 10 px gaps between them.
            for (int i = 0; i < 4; i++)
            {
                weapon.abilityViews.Add(BuildAbilityView<TAbilityView>(ui, rect, -330f + i * 180f, BarY, i));
            }

            // At 420 and 160 px wide, End Turn spans 340 to 500, clear of the fourth ability's
            // right edge at 295.
            weapon.endTurnButton = ui.Button("EndTurn", rect, 420f, BarY, 160f, 80f, "End Turn");

            // The label starts as "Essence: None" and becomes the EssenceView's "label" field.
            TextMeshProUGUI essenceLabel = ui.Text("Essence", rect, LeftX, -120f, 340f, 36f, "Essence: None");
            EssenceView essenceView = essenceLabel.gameObject.AddComponent<EssenceView>();
            Ui.SetField(essenceView, "label", essenceLabel);
            weapon.essenceView = essenceView;

            RectTransform consumablesRect = ui.Rect("Consumables", rect, LeftX, -200f, 340f, 70f);
            ConsumablesView consumables = consumablesRect.gameObject.AddComponent<ConsumablesView>();
            // Consumable slots come from a pool of the shared slot prefab, parented to the
            // consumables rect.
            PrefabPool slotPool = ui.Child("SlotPool", consumablesRect).AddComponent<PrefabPool>();
            slotPool.prefab = uiPrefabs.consumableSlotView.gameObject;
            slotPool.parent = consumablesRect;
            Ui.SetField(consumables, "slotPool", slotPool);
            weapon.consumablesView = consumables;

            return weapon;
        }

        private static TAbilityView BuildAbilityView<TAbilityView>(Ui ui, Transform parent, float x, float y, int index)
            where TAbilityView : PlayerAbilityView
        {
            // The views are named Ability1 to Ability4 from the zero-based index.
            Image background = ui.Image("Ability" + (index + 1), parent, x, y, 170f, 110f);
            GameObject go = background.gameObject;
            // The Button and the Animator share the object with the view, which receives both.
            Button button = go.AddComponent<Button>();
            Animator animator = go.AddComponent<Animator>();
            animator.runtimeAnimatorController = AbilityViewAnimator();
            TAbilityView view = go.AddComponent<TAbilityView>();
            view.background = background;
            view.button = button;
            view.animator = animator;
            view.icon = ui.Image("Icon", go.transform, -55f, 20f, 50f, 50f, false);
            view.nameField = ui.Text("Name", go.transform, 20f, 30f, 120f, 30f);
            view.keyHint = ui.Text("KeyHint", go.transform, -70f, -40f, 30f, 26f);
            view.stepCountField = ui.Text("Steps", go.transform, 20f, -10f, 120f, 26f);
            view.textOverlay = ui.Text("Overlay", go.transform, 0f, 0f, 170f, 110f);
            // The cost value lives in its own container, so the whole container can be shown or
            // hidden as a unit.
            view.costContainer = ui.Rect("Cost", go.transform, 55f, -40f, 60f, 26f).gameObject;
            view.costView = ui.ResourceView("Amount", view.costContainer.transform, 0f, 0f, 60f, 26f, false);
            view.darkOverlay = ui.Image("Dark", go.transform, 0f, 0f, 170f, 110f, false).gameObject;
            // The hover attach point is a zero-size rect 60 px above the view's centre.
            view.hoverAttachPoint = ui.Rect("HoverAttach", go.transform, 0f, 60f, 0f, 0f);
            view.popupPrefab = uiPrefabs.abilityDetail;

            // The type check adds the extra fields only the dagger and hammer views have; the
            // other three weapons use the base view.
            if (view is DaggerAbilityView dagger)
            {
                dagger.countContainer = ui.Rect("Count", go.transform, 55f, 30f, 60f, 26f).gameObject;
                dagger.countView = ui.ResourceView("Amount", dagger.countContainer.transform, 0f, 0f, 60f, 26f, false);
            }
            else if (view is HammerAbilityView hammer)
            {
                hammer.comboView = ui.ResourceView("Combo", go.transform, 55f, 30f, 60f, 26f, false);
            }

            foreach (TMP_Text text in go.GetComponentsInChildren<TMP_Text>(true))
            {
                text.raycastTarget = false;
            }

            return view;
        }

        private static RuntimeAnimatorController AbilityViewAnimator()
        {
            var controller = new RuntimeAnimatorController();
            // Both states loop, and the StaySelected bool alone switches between them in each
            // direction.
            controller.AddState("Normal", 1f, true);
            controller.AddState("Selected", 1f, true);
            controller.AddTransition("Normal", "Selected").When("StaySelected", true);
            controller.AddTransition("Selected", "Normal").When("StaySelected", false);
            return controller;
        }

        /// <summary>
        /// Each weapon's own resource displays and status effect list, in the left column.
        /// </summary>
        private static void WireWeaponDisplays(Ui ui, BattleSceneObjects scene)
        {
            // Rows 0 to 3 are stacked from the top of the left column; the row index sets the y
            // position in Display.
            scene.sword.actionsDisplay = Display(ui, scene.sword, "Actions", 0);
            scene.sword.healthDisplay = Display(ui, scene.sword, "Health", 1);
            scene.sword.blockDisplay = Display(ui, scene.sword, "Block", 2);
            scene.sword.chargeDisplay = Display(ui, scene.sword, "Charge", 3);
            scene.sword.statusEffectListView = StatusEffects(ui, scene.sword);

            // The bow shows ammo in row 0 where the sword shows actions.
            scene.bow.ammoDisplay = Display(ui, scene.bow, "Ammo", 0);
            scene.bow.healthDisplay = Display(ui, scene.bow, "Health", 1);
            scene.bow.blockDisplay = Display(ui, scene.bow, "Block", 2);
            scene.bow.chargeDisplay = Display(ui, scene.bow, "Charge", 3);
            scene.bow.statusEffectListView = StatusEffects(ui, scene.bow);

            // The dagger shows charge per turn in row 0.
            scene.dagger.chargePerTurnDisplay = Display(ui, scene.dagger, "ChargePerTurn", 0);
            scene.dagger.healthDisplay = Display(ui, scene.dagger, "Health", 1);
            scene.dagger.blockDisplay = Display(ui, scene.dagger, "Block", 2);
            scene.dagger.chargeDisplay = Display(ui, scene.dagger, "Charge", 3);
            scene.dagger.statusEffectListView = StatusEffects(ui, scene.dagger);

            scene.hammer.actionsDisplay = Display(ui, scene.hammer, "Actions", 0);
            scene.hammer.healthDisplay = Display(ui, scene.hammer, "Health", 1);
            scene.hammer.blockDisplay = Display(ui, scene.hammer, "Block", 2);
            scene.hammer.chargeDisplay = Display(ui, scene.hammer, "Charge", 3);
            scene.hammer.statusEffectListView = StatusEffects(ui, scene.hammer);

            // The spellbook gets no row 0 display, so that row stays empty for it.
            scene.spellbook.healthDisplay = Display(ui, scene.spellbook, "Health", 1);
            scene.spellbook.blockDisplay = Display(ui, scene.spellbook, "Block", 2);
            scene.spellbook.chargeDisplay = Display(ui, scene.spellbook, "Charge", 3);
            scene.spellbook.statusEffectListView = StatusEffects(ui, scene.spellbook);
        }

        private static ResourceView Display(Ui ui, WeaponViewController weapon, string name, int row)
        {
            // Rows fall at y = 440 - row * 45 (440, 395, 350, 305), under the weapon's own rect,
            // so each weapon has its own set.
            RectTransform rect = ui.Rect(name, weapon.transform, LeftX, 440f - row * 45f, 340f, 40f);
            ui.Text("Caption", rect, -90f, 0f, 160f, 40f, name).raycastTarget = false;
            // The ResourceView sits to the right of the caption, and its text does not catch
            // raycasts either.
            ResourceView view = ui.ResourceView("Value", rect, 90f, 0f, 160f, 40f);
            view.text.raycastTarget = false;
            return view;
        }

        private static StatusEffectListView StatusEffects(Ui ui, WeaponViewController weapon)
        {
            // At y 150 the list sits below the lowest display row (305) and above the essence
            // label at -120.
            RectTransform rect = ui.Rect("StatusEffects", weapon.transform, LeftX, 150f, 340f, 140f);
            StatusEffectListView view = rect.gameObject.AddComponent<StatusEffectListView>();
            // Status effect views come from a pool of the shared status effect prefab, parented to
            // the list rect.
            PrefabPool pool = ui.Child("ViewPool", rect).AddComponent<PrefabPool>();
            pool.prefab = uiPrefabs.statusEffectView.gameObject;
            pool.parent = rect;
            view.viewPool = pool;
            return view;
        }
    }

    /// <summary>
    /// The battle scene's objects that the host drives and reads.
    /// </summary>
    public class BattleSceneObjects
    {
        public GameManager gameManager;
        public FightManager fightManager;
        public Arena arena;
        public WorldCamera worldCamera;
        /// <summary>
        /// camera is the child Camera component, while worldCamera is the rig's WorldCamera.
        /// </summary>
        public Camera camera;
        public EventSystem eventSystem;
        public Canvas canvas;
        public FightViewController fightViewController;
        public ChoiceViewController choiceViewController;
        public SwordViewController sword;
        public BowViewController bow;
        public DaggerViewController dagger;
        public HammerViewController hammer;
        public SpellbookViewController spellbook;
        public BattleDebugTools debugTools;
        /// <summary>
        /// Filled by BuildFightViews, not by BuildScene directly.
        /// </summary>
        public DamageZonesView damageZones;
        public TestSetup testSetup;
        public BattleSetup battleSetup;

        /// <summary>
        /// A new array is made on each read, always in the order sword, bow, dagger, hammer,
        /// spellbook.
        /// </summary>
        public WeaponViewController[] weapons => new WeaponViewController[] { sword, bow, dagger, hammer, spellbook };
    }
}
