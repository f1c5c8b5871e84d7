/*
 * Toggles the in-battle debug tool panel with the backquote key. The first press instantiates the
 * panel under this object and hands it a new set of tools; the next press destroys it.
 */
using BeastBreaker.DebugTools.Tools;
using UnityEngine;

namespace BeastBreaker.DebugTools
{
    public class BattleDebugTools : MonoBehaviour
    {
        [SerializeField] DebugToolViewController viewControllerPrefab;

        DebugToolViewController viewController;

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.BackQuote))
            {
                // A null controller means the panel is closed.
                if (viewController == null)
                {
                    viewController = Instantiate(viewControllerPrefab, transform, false);
            
                    // Each tool receives the new controller, so the tools are rebuilt every time
                    // the panel opens and keep no state between openings.
                    DebugTool[] tools = new DebugTool[]
                    {
                        new MoveAvatar(viewController),
                        new SetAvatarHealth(viewController),
                        new SetAvatarCharge(viewController),
                        new SetAvatarBlock(viewController),
                        new SetAvatarActions(viewController),
                        new SetAvatarAmmo(viewController),
                        new SetAvatarEssence(viewController),
                        new AddAvatarStatusEffect(viewController),

                        new KillBeastTile(viewController),
                        new SetBeastCondition(viewController),
                        new SetBeastTileHealth(viewController),
                    };

                    viewController.Initialize(tools);
                }
                else
                {
                    Destroy(viewController.gameObject);
                    // Cleared so the next key press rebuilds the panel instead of touching the
                    // destroyed one.
                    viewController = null;
                }
            }
        }
    }
}
