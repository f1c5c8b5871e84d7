/*
 * Toggle debug tool that teleports the avatar, on each click, to the world point under the cursor.
 */
using UnityEngine;

namespace BeastBreaker.DebugTools.Tools
{
    public class MoveAvatar : DebugTool
    {
        public override string name => "Move Avatar";

        public MoveAvatar(DebugToolViewController viewController) : base(viewController)
        {
        }

        public override bool isToggle => true;

        public override void Update()
        {
            if (IsMouseClicked())
            {
                // Same screen-to-world conversion as the beast tile tools, landing on z = 0.
                var screenPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z);

                Vector3 pos = Camera.main.ScreenToWorldPoint(screenPos);
                
                // Writes the transform position directly rather than going through any movement
                // call.
                FightManager.I.avatar.transform.position = pos;
            }
        }
    }
}
