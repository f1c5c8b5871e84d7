/*
 * Runs a shark beast's turn in three phases that share the plan string. PlanTurn picks an attack
 * from the avatar's position and which cores are alive. SetupTurn clears and sets the rig's flips,
 * fires the matching animator trigger, regrows that attack's scale while its core lives, and arms
 * a one-shot death trigger on that scale. ResolveTurn removes any trigger that was not used. The
 * plan names must match across these methods.
 */
namespace BeastBreaker.Beasts.Brains;

using System;
using System.Threading.Tasks;
using BeastBreaker.Animation;
using BeastBreaker.Arenas;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Beasts.Tiles;
using UnityEngine;
using Vo;

public class RiggedSharkBrain : BeastBrain
{
    public FlipConstraint flipConstraint;

    [RequireReference] public BeastScale dorsalScale1;
    [RequireReference] public BeastCore coreBody1;
    [RequireReference] public BeastScale tailScale1;
    [RequireReference] public BeastCore coreTail;
    [RequireReference] public BeastScale dorsalScale2;
    [RequireReference] public BeastCore coreBody2;

    /// <summary>
    /// Checks run in order: center, then south, then everywhere else, so a center position wins
    /// over south. Each attack falls back to Cross Attack when its core is dead. Example: avatar in
    /// the south quadrant with coreBody1 destroyed gives Cross Attack.
    /// </summary>
    public override async Task PlanTurn()
    {
        if (IsAvatarInArea(ArenaArea.CenterOfArena))
        {
            if (IsBeastPartAlive(coreBody2))
            {
                plan = "Center Snaps";
            }
            else
            {
                plan = "Cross Attack";
            }

            return;
        }

        if (IsAvatarInArea(ArenaArea.SouthQuadrant))
        {
            if (IsBeastPartAlive(coreBody1))
            {
                plan = "Corner Bite";
            }
            else
            {
                plan = "Cross Attack";
            }

            return;
        }

        if (IsBeastPartAlive(coreTail))
        {
            plan = "Tail Strike";
        }
        else
        {
            plan = "Cross Attack";
        }
    }

    public override async Task SetupTurn()
    {
        // Both flips are reset each setup so the last turn's mirroring does not carry over.
        flipConstraint.data.flipHorizontal = false;
        flipConstraint.data.flipVertical = false;

        if (plan == "Corner Bite")
        {
            // The rig is mirrored horizontally when the avatar is in the east half.
            if (IsAvatarInArea(ArenaArea.EastQuadrant))
            {
                flipConstraint.data.flipHorizontal = true;
            }

            beast.animator.SetTrigger("Play Corner Bite");

            // The scale is regrown only while its core lives, and awaited so it is back before the
            // trigger is attached.
            if (IsBeastPartAlive(coreBody1))
            {
                await RegenerateBeastPart(dorsalScale1);
            }

            // If the scale is broken this turn, the handler opens the attack, grants the avatar
            // one ammo and one action, then removes itself so it fires once.
            AddTrigger(dorsalScale1, async () =>
            {
                beast.animator.SetTrigger("Open Corner Bite");
                FightManager.I.avatar.ammo.Gain(1);
                FightManager.I.avatar.actions.Gain(1);
                RemoveTrigger(dorsalScale1);
            }, TriggerCondition.OnDeath);
        }
        else if (plan == "Center Snaps")
        {
            beast.animator.SetTrigger("Play Center Snaps");

            if (IsBeastPartAlive(coreBody2))
            {
                await RegenerateBeastPart(dorsalScale2);
            }

            AddTrigger(dorsalScale2, async () =>
            {
                // Center Snaps flips vertically on break and reuses the Open Corner Bite animator
                // trigger.
                flipConstraint.data.flipVertical = true;
                beast.animator.SetTrigger("Open Corner Bite");
                FightManager.I.avatar.ammo.Gain(1);
                FightManager.I.avatar.actions.Gain(1);
                RemoveTrigger(dorsalScale2);
            }, TriggerCondition.OnDeath);
        }
        else if (plan == "Tail Strike")
        {
            // Tail Strike mirrors horizontally when the avatar is in the west half.
            if (IsAvatarInArea(ArenaArea.WestQuadrant))
            {
                flipConstraint.data.flipHorizontal = true;
            }

            beast.animator.SetTrigger("Play Tail Strike");

            if (IsBeastPartAlive(coreTail))
            {
                await RegenerateBeastPart(tailScale1);
            }

            AddTrigger(tailScale1, async () =>
            {
                beast.animator.SetTrigger("Open Tail Strike");
                FightManager.I.avatar.ammo.Gain(1);
                FightManager.I.avatar.actions.Gain(1);
                RemoveTrigger(tailScale1);
            }, TriggerCondition.OnDeath);
        }
        else
        {
            // Exactly one flip is set: vertical only when the avatar is in both the west and north
            // half-planes, horizontal otherwise.
            if (IsAvatarInArea(ArenaArea.WestQuadrant) && IsAvatarInArea(ArenaArea.NorthQuadrant))
            {
                flipConstraint.data.flipVertical = true;
            }
            else
            {
                flipConstraint.data.flipHorizontal = true;
            }

            beast.animator.SetTrigger("Play Cross Attack");
        }
    }

    /// <summary>
    /// Drops any trigger whose scale survived the turn so it cannot fire on a later turn.
    /// </summary>
    public override async Task ResolveTurn()
    {
        if (HasTrigger(dorsalScale1))
        {
            RemoveTrigger(dorsalScale1);
        }

        if (HasTrigger(dorsalScale2))
        {
            RemoveTrigger(dorsalScale2);
        }

        if (HasTrigger(tailScale1))
        {
            RemoveTrigger(tailScale1);
        }
    }
}
