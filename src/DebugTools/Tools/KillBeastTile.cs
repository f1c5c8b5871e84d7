/*
 * Toggle debug tool that kills, on each mouse click, every beast part whose 2D collider lies under
 * the cursor.
 */
using BeastBreaker.Beasts.Parts;
using UnityEngine;

namespace BeastBreaker.DebugTools.Tools
{
    public class KillBeastTile : DebugTool
    {
        public override string name => "Kill Beast Tile";

        public KillBeastTile(DebugToolViewController viewController) : base(viewController)
        {
        }

        public override bool isToggle => true;

        public override void Update()
        {
            if (IsMouseClicked())
            {
                // Depth is set to minus the camera's z so the converted point lands on the z = 0
                // plane; with the camera at z = -10 the depth is 10.
                var screenPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z);
                var results = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(screenPos));
                
                foreach (var result in results)
                {
                    var beastPart = result.GetComponent<BeastPart>();
                    if (beastPart != null)
                    {
                        beastPart.entity.Die(null, false);
                    }
                }
            }
        }
    }
}
