/*
 * Breakable part with health, an optional health display, an optional essence effect and a set of
 * tile modifiers. Setup sizes max health by difficulty. OnEnable and OnDisable attach the display
 * to the entity and to the tile's show and hide events. Modifiers are tracked by type, and an
 * onTryRegrow handler can refuse regrowth.
 */
namespace BeastBreaker.Beasts.Parts;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BeastBreaker.Battle.Essences;
using BeastBreaker.Battle.TileModifiers;
using BeastBreaker.Resources;
using UnityEngine;

public class BeastBreakable : BeastPart
{
    [RequireReference] public BeastHealthDisplay healthDisplay;
    public int baseHealth = 10;

    /// <summary>
    /// Stores types, not instances, so each modifier type is held at most once.
    /// </summary>
    private HashSet<Type> tileModifierTypes = new();

    public event Func<Task<bool>> onTryRegrow;

    public EssenceEffect essenceEffect { get; private set; }

    protected override GameLayer layer => GameLayer.BeastBreakable;
    protected override string tag => "BeastBreakable";

    public virtual void Setup()
    {
        // Example: baseHealth 10 with addedDifficulty 2 gives a max of 12.
        entity.health.SetMax(baseHealth + GameManager.I.addedDifficulty, ResourceMaxBehaviour.GainCurrent);
    }

    protected virtual void OnEnable()
    {
        if (healthDisplay != null) healthDisplay.WatchEntity(entity);
        tile.onHide += OnHide;
        tile.onShow += OnShow;
    }

    protected virtual void OnDisable()
    {
        if (healthDisplay != null) healthDisplay.StopWatchingEntity();
        tile.onHide -= OnHide;
        tile.onShow -= OnShow;
    }

    public void SetEssenceEffect(EssenceEffect effect)
    {
        // Replacing the effect destroys the old one's GameObject; passing null only clears it.
        if (essenceEffect != null) Destroy(essenceEffect.gameObject);

        essenceEffect = effect;

        if (essenceEffect != null) essenceEffect.SetBeastPart(this);
    }

    public bool HasTileModifier(TileModifier modifier) => tileModifierTypes.Contains(modifier.GetType());

    public void AddTileModifier(TileModifier modifier)
    {
        // The beast is told and the modifier bound only for a new type; a second modifier of a
        // held type is neither bound nor destroyed.
        if (tileModifierTypes.Add(modifier.GetType()))
        {
            beast.OnTileModifierAdded(modifier);
            modifier.SetBeastPart(this);
        }
    }

    public void RemoveTileModifier(TileModifier modifier)
    {
        // Removal matches by type, so any instance of a held type removes the entry, and the
        // passed modifier's GameObject is destroyed. A type not held does nothing.
        if (tileModifierTypes.Remove(modifier.GetType()))
        {
            beast.OnTileModifierRemoved(modifier);
            Destroy(modifier.gameObject);
        }
    }

    public void OnShow()
    {
        if (healthDisplay != null) healthDisplay.gameObject.SetActive(true);
    }

    public void OnHide()
    {
        if (healthDisplay != null) healthDisplay.gameObject.SetActive(false);
    }

    public async Task<bool> TryRegrow()
    {
        // With several handlers, invoking the multicast delegate returns only the last handler's
        // result; with none, regrowth is allowed.
        if (onTryRegrow is not null) return await onTryRegrow();
        return true;
    }
}
