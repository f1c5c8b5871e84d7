/*
 * Keeps one pooled ConsumableSlotView per consumable the avatar holds. SetAvatar hooks the
 * avatar's added and removed events; an added consumable spawns and fills a slot, and a removed
 * one has its slot unhooked and despawned. Clicks on any slot are forwarded through
 * onConsumableClicked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using BeastBreaker.Player.Ability;

namespace BeastBreaker.Battle.Consumables
{    
    public class ConsumablesView : MonoBehaviour
    {
        public event Action<Consumable> onConsumableClicked;

        [SerializeField] PrefabPool slotPool;
        
        private List<ConsumableSlotView> slots = new List<ConsumableSlotView>();

        private Player.Avatar avatar;


        public void SetAvatar(Player.Avatar avatar)
        {
            this.avatar = avatar;
            avatar.onConsumableAdded += OnConsumableAdded;
            avatar.onConsumableRemoved += OnConsumableRemoved;
        }


        private void OnDestroy()
        {
            if (avatar == null)
            {
                return;
            }

            avatar.onConsumableAdded -= OnConsumableAdded;
            avatar.onConsumableRemoved -= OnConsumableRemoved;
        }


        private async Task OnConsumableAdded(Consumable consumable)
        {
            ConsumableSlotView slotView = slotPool.Spawn<ConsumableSlotView>();
            slotView.SetConsumable(consumable);
            slotView.onClicked += OnSlotClicked;
            slots.Add(slotView);
        }
        

        private async Task OnConsumableRemoved(Consumable consumable)
        {
            // Slots are matched by reference; the consumable must have been added before, since a
            // missing one gives index -1 and the indexing below throws.
            int index = slots.FindIndex(x => x.consumable == consumable);
            // Unhooked before despawning so a reused slot does not forward its clicks here twice.
            slots[index].onClicked -= OnSlotClicked;
            slotPool.Despawn(slots[index]);
            slots.RemoveAt(index);
        }


        private void OnSlotClicked(Consumable consumable)
        {
            onConsumableClicked?.Invoke(consumable);
        }
    }
}
