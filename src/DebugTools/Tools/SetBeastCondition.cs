/*
 * One-shot debug tool that picks a beast condition type and an amount, then adds that much buildup
 * of the condition to the beast.
 */
using System.Linq;
using BeastBreaker.Beasts.Conditions;

namespace BeastBreaker.DebugTools.Tools
{
    public class SetBeastCondition : DebugTool
    {
        public override string name => "Set Beast Condition";

        public SetBeastCondition(DebugToolViewController viewController) : base(viewController){}

        public override bool isToggle => false;

        public override void Execute()
        {
            BeastConditionType[] choices = new[]
            {
                BeastConditionType.Anger,
                BeastConditionType.Scar,
                BeastConditionType.Slow,
                BeastConditionType.Stun,
                BeastConditionType.Weakness,
            };
            // The popup lists the enum names, and the returned index maps back into choices, so
            // both arrays must keep the same order.
            viewController.ShowChoicePopup(choices.Select(x => x.ToString()).ToArray()).Then(choice =>
            {
                viewController.ShowValuePopup().Then(value =>
                    {
                        FightManager.I.beast.AddConditionBuildup(choices[choice], value);
                    }
                );
            });
        }
    }
}
