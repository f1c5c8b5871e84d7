/*
 * One-shot debug tool that asks for an essence name, then either removes the avatar's essence or
 * gives it that essence, loaded as a prefab through Addressables.
 */
using BeastBreaker.Battle.Essences;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.DebugTools.Tools
{
    public class SetAvatarEssence : DebugTool
    {
        public override string name => "Set Avatar Essence";

        public SetAvatarEssence(DebugToolViewController viewController) : base(viewController){}

        public override bool isToggle => false;

        public override void Execute()
        {
            // Index 0 is kept for clearing; the other names must match prefab files under
            // Assets/Battle/Essences.
            string[] choices = new[]
            {
                "None",
                "Explosive",
                "ExplosiveStrong",
                "Acid",
                "AcidStrong",
                "Poison",
                "PoisonStrong"
            };
            
            viewController.ShowChoicePopup(choices).Then(async choice =>
                {
                    if (choice == 0)
                    {
                        // Choosing None passes null and loads nothing.
                        FightManager.I.avatar.SetEssence(null);   
                    }
                    else
                    {
                        var handle = Addressables.InstantiateAsync($"Assets/Battle/Essences/{choices[choice]}.prefab", null, false, true);
                        // Waits for the instance, then takes its Essence component.
                        var essence = (await handle.Task).GetComponent<Essence>();

                        FightManager.I.avatar.SetEssence(essence);
                    }
                }
            );
        }
    }
}
