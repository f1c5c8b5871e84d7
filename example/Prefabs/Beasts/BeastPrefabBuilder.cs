// The example host's prefab builder (it plays the part of Unity's prefab assets): the steps a designer takes in
// Unity's editor to put a beast prefab together, shared by the beasts in this folder. The root carries the Beast
// (with the Animator, BeastAppearance and TileAdjacencyMatrix it requires), the brain, the AvatarSpawnPoints and
// the BeastGrowth; its children are the bones, the tiles (TileShape + collider + Tile with its inner and outer
// meshes) that become scales, cores, barriers and breakables, the attack zones and the trigger areas. Every
// object is made with EngineHost.CreatePrefab, so none of them gets lifecycle calls until it is instantiated.
using System.Collections.Generic;
using BeastBreaker.AssetManagement;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Appearance;
using BeastBreaker.Beasts.Brains;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Beasts.Tiles;
using BeastBreaker.Data;
using BeastBreaker.DamageZones;
using BeastBreaker.Effects;
using BeastBreaker.Rendering;
using ClipperLib;
using TMPro;
using UnityEngine;
using Vo;

namespace BeastBreaker.Example
{
    internal sealed class BeastPrefabBuilder
    {
        // How close two tiles' outlines come (beyond their mortar) for the adjacency matrix to link them.
        private const float AdjacencyGap = 20f;

        private readonly List<Tile> tiles = new List<Tile>();
        private readonly Material zoneMaterial;
        private int nextOrder;

        public BeastPrefabBuilder(string prefabName, string elementName)
        {
            root = EngineHost.CreatePrefab(prefabName);

            // Beast requires the Animator, the BeastAppearance and the TileAdjacencyMatrix: AddComponent puts them
            // on first, as Unity does.
            beast = root.AddComponent<Beast>();
            beast.element = ScriptableObject.CreateInstance<BeastElement>();
            beast.element.name = elementName;
            beast.vitals = new List<Entity>();

            BeastAppearance appearance = root.GetComponent<BeastAppearance>();
            appearance.scaleMaterials = Materials(prefabName + " Scale");
            appearance.barrierMaterials = Materials(prefabName + " Barrier");
            appearance.coreMaterials = Materials(prefabName + " Core");
            appearance.goldScaleMaterial = NewMaterial("Gold Scale");
            appearance.applyOnStart = true;

            zoneMaterial = NewMaterial(prefabName + " Damage Zone");
        }

        public GameObject root { get; }

        public Beast beast { get; }

        public Animator animator => root.GetComponent<Animator>();

        public TileAdjacencyMatrix adjacency => root.GetComponent<TileAdjacencyMatrix>();

        // The brain and the other root components come after the Beast, as BeastBrain requires a Beast.
        public T AddBrain<T>() where T : BeastBrain
        {
            T brain = root.AddComponent<T>();
            root.AddComponent<BeastGrowth>();
            return brain;
        }

        public void SetSpawnPoints(params Vector2[] points)
        {
            AvatarSpawnPoints spawnPoints = root.GetComponent<AvatarSpawnPoints>();
            if (spawnPoints == null)
            {
                spawnPoints = root.AddComponent<AvatarSpawnPoints>();
            }
            spawnPoints.points = new List<Vector2>(points);
        }

        public GameObject AddObject(string name, Transform parent, Vector2 position, float angle = 0f)
        {
            GameObject go = EngineHost.CreatePrefab(name, parent != null ? parent : root.transform);
            go.transform.localPosition = position;
            go.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
            return go;
        }

        public BeastBone AddBone(string name, Transform parent, Vector2 position)
        {
            BeastBone bone = AddObject(name, parent, position).AddComponent<BeastBone>();
            bone.linkedBones = new List<BeastBone>();
            return bone;
        }

        // --- Tile shapes (the tile's geometry, set before the tile is made from it) ---

        public TileShape_Polygon Polygon(string name, Transform parent, Vector2 position, int sides, float radius,
            float angle = 0f)
        {
            TileShape_Polygon shape = AddObject(name, parent, position, angle).AddComponent<TileShape_Polygon>();
            shape.sides = sides;
            shape.radius = radius;
            return shape;
        }

        public TileShape_Circle Circle(string name, Transform parent, Vector2 position, float radius)
        {
            TileShape_Circle shape = AddObject(name, parent, position).AddComponent<TileShape_Circle>();
            shape.radius = radius;
            shape.degrees = 360;
            shape.stretch = 0f;
            return shape;
        }

        // A capsule from the object's origin along its local up for `length`.
        public TileShape_Line Line(string name, Transform parent, Vector2 position, float angle, float radius,
            float length)
        {
            TileShape_Line shape = AddObject(name, parent, position, angle).AddComponent<TileShape_Line>();
            shape.radius = radius;
            shape.length = length;
            return shape;
        }

        // A path of local points; a point's z, when not 0, bends the edge that starts there into a curve.
        public TileShape_Path Path(string name, Transform parent, Vector2 position, params Vector3[] points)
        {
            TileShape_Path shape = AddObject(name, parent, position).AddComponent<TileShape_Path>();
            shape.pathPoints = new List<Vector3>(points);
            return shape;
        }

        // --- Tiles and parts ---

        // What the editor's tile setup does with a shape: the padded collider, the inner and outer meshes, the Tile.
        public Tile MakeTile(TileShape shape)
        {
            GameObject go = shape.gameObject;
            shape.CreateCollider();
            MeshGenerator inner = AddMesh("Inner", go.transform, shape.GetInnerOutline(), null);
            MeshGenerator outer = AddMesh("Outer", go.transform, shape.GetOuterOutline(), null);
            Tile tile = go.AddComponent<Tile>();
            tile.innerTile = inner;
            tile.outerTile = outer;
            tile.orderInLayer = nextOrder;
            nextOrder += 2;
            tiles.Add(tile);
            return tile;
        }

        public BeastScale Scale(TileShape shape, int health)
        {
            BeastScale scale = Part<BeastScale>(shape, GameLayer.BeastScale, "BeastScale");
            Breakable(scale, health);
            return scale;
        }

        public BeastCore Core(TileShape shape, int health, bool isVital)
        {
            BeastCore core = Part<BeastCore>(shape, GameLayer.BeastCore, "BeastCore");
            Breakable(core, health);
            if (isVital)
            {
                beast.vitals.Add(core.GetComponent<Entity>());
            }
            return core;
        }

        public BeastBarrier Barrier(TileShape shape)
        {
            return Part<BeastBarrier>(shape, GameLayer.BeastBarrier, "BeastBarrier");
        }

        public BeastBreakable Breakable(TileShape shape, int health)
        {
            BeastBreakable breakable = Part<BeastBreakable>(shape, GameLayer.BeastBreakable, "BeastBreakable");
            Breakable(breakable, health);
            return breakable;
        }

        // A thorn hurts whatever projectile impacts its part.
        public BeastThorn Thorn(BeastPart part)
        {
            return part.gameObject.AddComponent<BeastThorn>();
        }

        // --- Attacks and areas ---

        // An attack zone, a child named as the attack (the name the clips' Signal_TriggerAttack events pass). It is
        // off in the prefab: its attack clip turns it on while the attack is telegraphed (see ZoneActiveCurve).
        public BeastAttack Attack(string attackName, Transform parent, Vector3[] zone,
            params Entity[] attackingEntities)
        {
            TileShape_Path shape = Path(attackName, parent, Vector2.zero, zone);
            GameObject go = shape.gameObject;
            go.layer = (int)GameLayer.DamageZone;
            shape.mortarSize = 0f;
            shape.CreateCollider();
            go.AddComponent<ShaderCamMaterial>();
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            MeshGenerator mesh = go.AddComponent<MeshGenerator>();
            mesh.outline = shape.GetOuterOutline();
            mesh.material = zoneMaterial;
            mesh.renderOrder.sortingLayer = "DamageZone";
            mesh.Generate();

            BeastAttack attack = go.AddComponent<BeastAttack>();
            attack.attackingEntities = new List<Entity>(attackingEntities);
            attack.numAttackingEntitiesNecessary = 0;
            attack.damageTarget = DamageZoneTarget.AvatarsOnly;
            go.SetActive(false);
            return attack;
        }

        // An area of the arena the brain asks about (no collider: it is tested against the shape's path).
        public TriggerArea Area(string name, Transform parent, params Vector3[] points)
        {
            TileShape_Path shape = Path(name, parent, Vector2.zero, points);
            shape.mortarSize = 0f;
            return shape.gameObject.AddComponent<TriggerArea>();
        }

        // --- Finishing ---

        // Links the tiles whose outlines touch (what the editor's adjacency tool records), then registers the
        // prefab under the key and gives the identity that points at it.
        public BeastIdentity Finish(string key, RuntimeAnimatorController controller)
        {
            animator.runtimeAnimatorController = controller;

            TileAdjacencyMatrix matrix = adjacency;
            matrix.Clear();
            var grown = new List<List<Vector2>>();
            foreach (Tile tile in tiles)
            {
                TileShape shape = tile.GetComponent<TileShape>();
                grown.Add(VoHelp2D.ExpandShape(shape.GetPath(), shape.mortarSize + AdjacencyGap / 2f, 3000f,
                    JoinType.jtRound));
            }
            for (int i = 0; i < tiles.Count; i++)
            {
                for (int j = i + 1; j < tiles.Count; j++)
                {
                    if (VoHelp2D.ClipShapeIntersect(grown[i], grown[j]) != null)
                    {
                        matrix.AddAdjacency(tiles[i], tiles[j]);
                    }
                }
            }

            EngineHost.RegisterAsset(key, root);

            BeastIdentity identity = ScriptableObject.CreateInstance<BeastIdentity>();
            identity.name = beast.displayName;
            identity.battlePrefab = new AssetReferenceBeast(key);
            return identity;
        }

        // The corners of an axis-aligned rectangle, as path points.
        public static Vector3[] Rect(float left, float bottom, float right, float top)
        {
            return new[]
            {
                new Vector3(left, bottom), new Vector3(left, top), new Vector3(right, top), new Vector3(right, bottom)
            };
        }

        // --- Pieces ---

        private T Part<T>(TileShape shape, GameLayer layer, string tag) where T : BeastPart
        {
            Tile tile = shape.GetComponent<Tile>();
            if (tile == null)
            {
                tile = MakeTile(shape);
            }
            GameObject go = tile.gameObject;
            go.layer = (int)layer;
            go.tag = tag;
            go.AddComponent<Entity>().team = EntityTeam.BEAST_1;
            go.AddComponent<EntityTileFlash>();
            return go.AddComponent<T>();
        }

        private static void Breakable(BeastBreakable breakable, int health)
        {
            breakable.baseHealth = health;

            GameObject display = EngineHost.CreatePrefab("Health", breakable.transform);
            TextMeshPro text = display.AddComponent<TextMeshPro>();
            text.text = "";
            BeastHealthDisplay healthDisplay = display.AddComponent<BeastHealthDisplay>();
            healthDisplay.text = text;
            breakable.healthDisplay = healthDisplay;
        }

        private static MeshGenerator AddMesh(string name, Transform parent, List<Vector2> outline, Material material)
        {
            GameObject go = EngineHost.CreatePrefab(name, parent);
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            MeshGenerator mesh = go.AddComponent<MeshGenerator>();
            mesh.outline = outline ?? new List<Vector2>();
            mesh.material = material;
            mesh.renderOrder.sortingLayer = "Beast";
            mesh.Generate();
            return mesh;
        }

        private static BeastTileMaterials Materials(string name)
        {
            return new BeastTileMaterials
            {
                innerMaterial = NewMaterial(name + " Inner"),
                outerMaterial = NewMaterial(name + " Outer")
            };
        }

        private static Material NewMaterial(string name)
        {
            return new Material(Shader.Find("BeastBreaker/Tile")) { name = name };
        }
    }
}
