/*
 * One-shot debug tool that sets the avatar's action count to an entered number.
 */
namespace BeastBreaker.DebugTools.Tools
{
    public class SetAvatarActions : DebugTool
    {
        public override string name => "Set Avatar Actions";

        public SetAvatarActions(DebugToolViewController viewController) : base(viewController) {}

        public override bool isToggle => false;

        public override void Execute()
        {
            // SetAmount is bound to the resource that exists when Execute runs.
            viewController.ShowValuePopup().Then(FightManager.I.avatar.actions.SetAmount);
        }
    }
}
