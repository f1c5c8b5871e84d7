/*
 * Base for beast parts that require an Entity, a Tile and a Collider2D. Awake caches those and the
 * parent Beast. Reset, run in the editor, adds a flash component and applies the layer and tag
 * that the subclass returns.
 */
namespace BeastBreaker.Beasts.Parts;

using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Tiles;
using BeastBreaker.Rendering;
using UnityEngine;
using Vo;

[RequireComponent(typeof(Entity))]
[RequireComponent(typeof(Tile))]
[RequireComponent(typeof(Collider2D))]
public abstract class BeastPart : VoBehaviour
{
    public Entity entity { get; private set; }
    public Tile tile { get; private set; }
    public Beast beast { get; private set; }

    protected abstract GameLayer layer { get; }
    protected abstract string tag { get; }

    /// <summary>
    /// Runs when the component is added or reset in the editor, so the layer and tag are set from
    /// the subclass overrides at that time.
    /// </summary>
    protected virtual void Reset()
    {
        gameObject.AddComponent<EntityTileFlash>();
        gameObject.layer = (int) layer;
        gameObject.tag = tag;
    }

    protected virtual void Awake()
    {
        entity = GetComponent<Entity>();
        tile = GetComponent<Tile>();
        // Also checks this object and returns null when no Beast is above it.
        beast = GetComponentInParent<Beast>();
    }
}
