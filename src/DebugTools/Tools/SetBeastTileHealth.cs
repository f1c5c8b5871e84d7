/*
 * Toggle debug tool that works in two steps. Execute asks for a health number and stores it, then
 * each later click sets that health on every beast part under the cursor.
 */
using BeastBreaker.Beasts.Parts;
using UnityEngine;

namespace BeastBreaker.DebugTools.Tools
{
    public class SetBeastTileHealth : DebugTool
    {
        public override string name => "Set Beast Tile Health";

        public SetBeastTileHealth(DebugToolViewController viewController) : base(viewController){}

        public override bool isToggle => true;

        /// <summary>
        /// Null until a number is entered, so clicks do nothing before then; once set, the number
        /// is kept for all later clicks.
        /// </summary>
        int? health;
        
        public override void Update()
        {
            if (health != null && IsMouseClicked())
            {
                var screenPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z);
                var results = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(screenPos));
                
                foreach (var result in results)
                {
                    var beastPart = result.GetComponent<BeastPart>();
                    if (beastPart != null)
                    {
                        // With 2 parts under the cursor and a stored 5, both parts end at health
                        // 5.
                        beastPart.entity.health.SetAmount(health.Value);
                    }
                }
            }
        }

        public override void Execute()
        {
            viewController.ShowValuePopup().Then(value => health = value);
        }
    }
}
