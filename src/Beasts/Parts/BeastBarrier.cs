/*
 * Barrier part that is made invulnerable in Awake; Hide and Show switch the tile's visibility and
 * its collision together.
 */
namespace BeastBreaker.Beasts.Parts;

using UnityEngine;

[DisallowMultipleComponent]
public class BeastBarrier : BeastPart
{
    protected override string tag => "BeastBarrier";
    protected override GameLayer layer => GameLayer.BeastBarrier;

    protected override void Awake()
    {
        base.Awake();
        // Runs after base.Awake because entity is cached there.
        entity.isInvulnerable = true;
    }

    private void OnDestroy()
    {
    }

    public void Hide()
    {
        tile.Hide();
        tile.DisableCollision();
    }

    public void Show()
    {
        tile.Show();
        tile.EnableCollision();
    }
}
