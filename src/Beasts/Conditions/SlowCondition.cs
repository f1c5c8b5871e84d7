/*
 * Slow condition with no instant effect and no event hooks; it only has the inherited two-turn
 * duration and buildup reset.
 */
namespace BeastBreaker.Beasts.Conditions;

using System.Threading.Tasks;

public class SlowCondition : BeastCondition
{
    public override BeastConditionType conditionType => BeastConditionType.Slow;

    protected override void StartEvents()
    {
    }

    protected override void StopEvents()
    {
    }

    public override async Task ApplyInstantEffect()
    {
    }
}
