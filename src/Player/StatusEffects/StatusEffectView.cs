/*
 * Binds one status effect's icon and value resource to its on-screen widgets.
 */
using BeastBreaker.Resources;
using UnityEngine;
using UnityEngine.UI;

namespace BeastBreaker.Player.StatusEffects
{
    public class StatusEffectView : MonoBehaviour
    {
        public Image icon;
        public ResourceView valueView;

        public StatusEffect statusEffect { get; private set; }

        public void SetStatusEffect(StatusEffect statusEffect)
        {
            this.statusEffect = statusEffect;
            icon.sprite = statusEffect.icon;
            valueView.SetResource(statusEffect.value);
        }
    }
}
