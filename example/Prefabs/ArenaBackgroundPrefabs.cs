// The example host's prefab builder for the arena's backgrounds (it plays the part of Unity's prefab assets and of
// the editor's background brush): a brush definition with blank placeholder sprites and its sprite view prefab, and
// two ArenaBackground prefabs painted with copies of that prefab, each given a sprite by
// ArenaBackgroundSpriteView.Initialize as the brush does. The battle scene's ArenaBackgroundSpawner picks one.
using BeastBreaker.Arenas.Background;
using BeastBreaker.Example.Host;
using UnityEngine;

namespace BeastBreaker.Example
{
    public static class ArenaBackgroundPrefabs
    {
        public static ArenaBackground[] Build()
        {
            ArenaBackgroundBrushDefinition brush = ScriptableObject.CreateInstance<ArenaBackgroundBrushDefinition>();
            brush.name = "Reeds";
            brush.sprites = new[] { BlankSprite.Create("Reeds A"), BlankSprite.Create("Reeds B") };
            GameObject viewObject = EngineHost.CreatePrefab("ReedsSprite");
            brush.prefab = viewObject.AddComponent<ArenaBackgroundSpriteView>();
            Ui.SetField(brush.prefab, "spriteRenderer", viewObject.GetComponent<SpriteRenderer>());

            return new[]
            {
                Paint("Swamp Background", brush, new Vector2(-900f, 0f), new Vector2(900f, -1500f)),
                Paint("Marsh Background", brush, new Vector2(0f, 500f), new Vector2(-1200f, -800f))
            };
        }

        // A background prefab with a copy of the brush's sprite view at each point, as the brush paints them.
        private static ArenaBackground Paint(string name, ArenaBackgroundBrushDefinition brush, params Vector2[] points)
        {
            GameObject root = EngineHost.CreatePrefab(name);
            ArenaBackground background = root.AddComponent<ArenaBackground>();
            foreach (Vector2 point in points)
            {
                ArenaBackgroundSpriteView view = Object.Instantiate(brush.prefab, root.transform);
                view.transform.localPosition = point;
                view.Initialize(brush);
            }
            return background;
        }
    }
}
