/*
 * Stun hides every attack of the beast, awaits the beast's stun handling, syncs transforms and
 * then has the avatar leave any overlap.
 */
namespace BeastBreaker.Beasts.Conditions;

using System.Threading.Tasks;
using UnityEngine;

public class StunCondition : BeastCondition
{
    public override BeastConditionType conditionType => BeastConditionType.Stun;

    protected override void StartEvents()
    {
    }

    protected override void StopEvents()
    {
    }

    public override async Task ApplyInstantEffect()
    {
        foreach (var attack in beast.GetAllAttacks()) attack.Hide();

        await beast.OnStunned();
        // Pushes transforms moved during the stun into 2D physics so the overlap step that follows
        // sees current positions.
        Physics2D.SyncTransforms();
        await FightManager.I.avatar.LeaveOverlap();
    }
}
