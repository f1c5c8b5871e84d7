/*
 * Shows one consumable's icon and remaining uses and raises onClicked with that consumable when
 * its button is pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BeastBreaker.Resources;

namespace BeastBreaker.Battle.Consumables
{    
    public class ConsumableSlotView : MonoBehaviour
    {
        public event Action<Consumable> onClicked;
        [SerializeField] private Image icon;
        [SerializeField] private ResourceView usesView;
        [SerializeField] private Button button;

        public Consumable consumable { get; private set; }


        public void SetConsumable(Consumable consumable)
        {
            this.consumable = consumable;
            icon.sprite = consumable.data.icon;
            usesView.SetResource(consumable.uses);

            // Removing before adding keeps a single OnClick listener when the same slot is given a
            // new consumable, as happens when ConsumablesView reuses a pooled slot.
            button.onClick.RemoveListener(OnClick);
            button.onClick.AddListener(OnClick);
        }


        private void OnClick()
        {
            onClicked?.Invoke(consumable);
        }
    }
}
