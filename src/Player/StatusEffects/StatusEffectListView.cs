/*
 * Keeps a pooled StatusEffectView for every status effect added to the avatar passed to SetAvatar,
 * and returns the matching view to the pool when that effect is removed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace BeastBreaker.Player.StatusEffects
{
    public class StatusEffectListView : MonoBehaviour
    {
        private List<StatusEffectView> views = new List<StatusEffectView>();
        private Avatar avatar;

        public PrefabPool viewPool;

        public void SetAvatar(Avatar avatar)
        {
            this.avatar = avatar;
            avatar.onStatusEffectAdded += OnStatusEffectAdded;
            avatar.onStatusEffectRemoved += OnStatusEffectRemoved;
        }

        private void OnDestroy()
        {
            // Skipped when SetAvatar was never called, since nothing was subscribed.
            if (avatar == null) return;
            avatar.onStatusEffectAdded -= OnStatusEffectAdded;
            avatar.onStatusEffectRemoved -= OnStatusEffectRemoved;
        }

        async Task OnStatusEffectAdded(StatusEffect statusEffect)
        {
            var view = viewPool.Spawn<StatusEffectView>();
            view.SetStatusEffect(statusEffect);
            views.Add(view);
        }

        async Task OnStatusEffectRemoved(StatusEffect statusEffect)
        {
            // Matches by reference and takes the first match; removing an effect that has no view
            // does nothing.
            int foundIndex = views.FindIndex((x) => x.statusEffect == statusEffect);
            if (foundIndex != -1)
            {
                viewPool.Despawn(views[foundIndex]);
                views.RemoveAt(foundIndex);
            }
        }
    }
}
