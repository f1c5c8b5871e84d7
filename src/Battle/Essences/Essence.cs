/*
 * Base for projectile essences: subclasses implement Apply for each hit. SetAvatar stores the
 * avatar, follows its ability start and end events and parents the essence under it; OnDestroy
 * unhooks those events. The two hooks do nothing unless overridden.
 */
using System.Threading.Tasks;
using UnityEngine;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player;

namespace BeastBreaker.Battle.Essences
{    
    public abstract class Essence : MonoBehaviour
    {
        public string displayName = "Essence";

        /// <summary>
        /// Set only by SetAvatar; subclasses that use it, such as ExplosiveEssence, need SetAvatar
        /// to have run first.
        /// </summary>
        protected Player.Avatar avatar;

        public abstract Task Apply(Projectile projectile, Entity entity);


        public void SetAvatar(Player.Avatar avatar)
        {
            this.avatar = avatar;
            avatar.onAbilityStart += OnAbilityStart;
            avatar.onAbilityEnd += OnAbilityEnd;

            transform.SetParent(avatar.transform);
        }


        private void OnDestroy()
        {
            if (avatar == null)
            {
                return;
            }

            avatar.onAbilityStart -= OnAbilityStart;
            avatar.onAbilityEnd -= OnAbilityEnd;
        }


        protected virtual async Task OnAbilityStart(PlayerAbility ability)
        {
        }


        protected virtual async Task OnAbilityEnd(PlayerAbility ability)
        {
        }
    }
}
