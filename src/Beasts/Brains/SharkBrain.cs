/*
 * Holds candidate trigger tiles for three attacks, four triangle trigger areas and two core
 * entities. It also tracks one last trigger tile across the turn. OnPostSetup copies tile into
 * lastTriggerTile when attackState is Chomp, Slash or Swipe, and OnPreResolve clears it, so it
 * holds a value only between setup and resolve.
 */
namespace BeastBreaker.Beasts.Brains;

using System.Collections.Generic;
using BeastBreaker.Beasts.Tiles;
using UnityEngine;

public class SharkBrain : BeastBrain
{
    [Header("Triggers")]
    public List<Tile> possibleChompTriggerTiles;
    public List<Tile> possibleSlashTriggerTiles;
    public List<Tile> possibleSwipeTriggerTiles;

    [Header("TriggerAreas")]
    public TriggerArea topTri;
    public TriggerArea rightTri;
    public TriggerArea bottomTri;
    public TriggerArea leftTri;

    [Header("Cores")]
    public Entity finCore;
    public Entity tailCore;

    private Tile lastTriggerTile;
    private Tile tile;
    private AttackState attackState;

    protected override void OnPreSetup()
    {
    }

    protected override void OnPostSetup()
    {
        // None and Charge leave lastTriggerTile unchanged.
        if (attackState == AttackState.Chomp)
        {
            lastTriggerTile = tile;
        }

        if (attackState == AttackState.Slash)
        {
            lastTriggerTile = tile;
        }

        if (attackState == AttackState.Swipe)
        {
            lastTriggerTile = tile;
        }
    }

    protected override void OnPreResolve()
    {
        if (lastTriggerTile != null)
        {
            lastTriggerTile = null;
        }
    }

    protected override void OnPostResolve()
    {
    }

    private enum AttackState
    {
        None,
        Chomp,
        Slash,
        Swipe,
        Charge,
    }
}
