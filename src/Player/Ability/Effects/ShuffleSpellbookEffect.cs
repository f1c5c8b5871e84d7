/*
 * At ability start, awaits a shuffle of the target avatar's spellbook spread; the avatar's weapon
 * must be a SpellbookViewController.
 */
using System.Threading.Tasks;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Player.Weapons;

namespace BeastBreaker.Player.Ability.Effects
{
    public class ShuffleSpellbookEffect : PlayerAbilityEffect, IAbilityStart
    {
        public async Task OnAbilityStart()
        {
            await (ability.targetAvatar.weapon as SpellbookViewController).ShuffleSpread(true);
        }
    }
}
