/*
 * One-shot debug tool that asks for a status effect name and then a number. It instantiates the
 * matching prefab through Addressables and adds it to the avatar with that number.
 */
using BeastBreaker.Player.StatusEffects;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.DebugTools.Tools
{
    public class AddAvatarStatusEffect : DebugTool
    {
        public override string name => "Add Avatar Status Effect";

        public AddAvatarStatusEffect(DebugToolViewController viewController) : base(viewController){}

        public override bool isToggle => false;

        public override void Execute()
        {
            // Each name must match a prefab file name under Assets/Battle/PlayerStatusEffects,
            // because it becomes part of the load address.
            string[] choices = new[]
            {
                "Concentration",
                "Hardened",
                "IncreaseHaste",
                "IncreaseLaunch",
                "IncreaseStrength",
                "Vigor",
                "Invulnerable",
                "Parry",
                "Protection",
                "Retaliate",
                "Riposte"
            };

            viewController.ShowChoicePopup(choices).Then(async choice =>
            {
                viewController.ShowValuePopup().Then(async value =>
                    {
                        // choice is an index into choices; the other arguments give no parent,
                        // local-space instantiation and a tracked handle.
                        var handle = Addressables.InstantiateAsync($"Assets/Battle/PlayerStatusEffects/{choices[choice]}.prefab", null, false, true);
                        var statusEffect = (await handle.Task).GetComponent<StatusEffect>();

                        FightManager.I.avatar.AddStatusEffect(statusEffect, value);
                    }
                );
            });
        }
    }
}
