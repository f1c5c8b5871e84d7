/*
 * One-shot debug tool that sets the avatar entity's block to an entered number.
 */
namespace BeastBreaker.DebugTools.Tools
{
    public class SetAvatarBlock : DebugTool
    {
        public override string name => "Set Avatar Block";

        public SetAvatarBlock(DebugToolViewController viewController) : base(viewController)
        {
        }

        public override bool isToggle => false;

        public override void Execute()
        {
            // SetAmount is bound to the resource that exists when Execute runs.
            viewController.ShowValuePopup().Then(FightManager.I.avatar.entity.block.SetAmount);
        }
    }
}
