/*
 * One-shot debug tool that sets the avatar entity's health to an entered number.
 */
namespace BeastBreaker.DebugTools.Tools
{
    public class SetAvatarHealth : DebugTool
    {
        public override string name => "Set Avatar Health";

        public SetAvatarHealth(DebugToolViewController viewController) : base(viewController)
        {
        }

        public override bool isToggle => false;

        public override void Execute()
        {
            // SetAmount is bound to the resource that exists when Execute runs.
            viewController.ShowValuePopup().Then(FightManager.I.avatar.entity.health.SetAmount);
        }
    }
}
