/*
 * Scar condition whose instant effect lowers defense by one, never below one; it hooks no events.
 */
namespace BeastBreaker.Beasts.Conditions;

using System.Threading.Tasks;
using UnityEngine;

public class ScarCondition : BeastCondition
{
    public override BeastConditionType conditionType => BeastConditionType.Scar;

    protected override void StartEvents()
    {
    }

    protected override void StopEvents()
    {
    }

    public override async Task ApplyInstantEffect()
    {
        // Example: defense 3 becomes 2, while defense 1 stays at 1.
        if ((int) beast.stats.defense > 1) beast.stats.defense.Lose(1);
    }
}
