/*
 * One-shot debug tool that sets the avatar's ammo to an entered number.
 */
namespace BeastBreaker.DebugTools.Tools
{
    public class SetAvatarAmmo : DebugTool
    {
        public override string name => "Set Avatar Ammo";

        public SetAvatarAmmo(DebugToolViewController viewController) : base(viewController)
        {
        }

        public override bool isToggle => false;

        public override void Execute()
        {
            // SetAmount is bound to the resource that exists when Execute runs.
            viewController.ShowValuePopup().Then(FightManager.I.avatar.ammo.SetAmount);
        }
    }
}
