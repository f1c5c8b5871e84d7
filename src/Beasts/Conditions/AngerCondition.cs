/*
 * Anger condition whose instant effect raises the beast's aggro by one; it hooks no events.
 */
namespace BeastBreaker.Beasts.Conditions;

using System.Threading.Tasks;
using UnityEngine;

public class AngerCondition : BeastCondition
{
    public override BeastConditionType conditionType => BeastConditionType.Anger;

    protected override void StartEvents()
    {

    }
    protected override void StopEvents()
    {

    }

    public override async Task ApplyInstantEffect()
    {
        Debug.Log("beep?");
        beast.stats.aggro.Gain(1);
    }
}
