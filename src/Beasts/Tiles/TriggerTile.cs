/*
 * Links a tile's entity events to a configurable action. While the component is enabled, it
 * subscribes to the entity's impact, attack, damage and death events. When the event matching
 * triggerCondition fires, it runs the action chosen by triggerEvent.
 */
using System;
using System.Threading.Tasks;
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Beasts.Tiles 
{
    [RequireComponent(typeof(Tile))]
    [RequireComponent(typeof(Entity))]
    public class TriggerTile : MonoBehaviour
    {
        public TriggerCondition triggerCondition;
        public TriggerEventType triggerEvent;

        /// <summary>
        /// Awaited by TriggerEvent, so the entity's event handler completes only after the callback
        /// finishes.
        /// </summary>
        public Func<Task> callback;

        public Tile tile { get; private set; }
        public Entity entity { get; private set; }
        /// <summary>
        /// Looked up through the parents on every access rather than cached.
        /// </summary>
        public Beast beast => GetComponentInParent<Beast>();

        private void Awake()
        {
            // Caches the components in Awake, which Unity runs before OnEnable subscribes through
            // entity.
            tile = GetComponent<Tile>();
            entity = GetComponent<Entity>();
        }

        private void OnEnable()
        {
            entity.onImpacted += OnImpacted;
            entity.onAttacked += OnAttacked;
            entity.onDamaged += OnDamaged;
            entity.onDie += OnDie;
        }

        /// <summary>
        /// Removes the same handlers added in OnEnable, so re-enabling does not stack duplicate
        /// subscriptions.
        /// </summary>
        private void OnDisable()
        {
            entity.onImpacted -= OnImpacted;
            entity.onAttacked -= OnAttacked;
            entity.onDamaged -= OnDamaged;
            entity.onDie -= OnDie;
        }

        private async Task OnImpacted(ImpactRecord record)
        {
            if (triggerCondition == TriggerCondition.OnImpact)
                await TriggerEvent();
        }
        
        private async Task OnAttacked(AttackRecord record)
        {
            if (triggerCondition == TriggerCondition.OnAttack)
                await TriggerEvent();
        }
        
        private async Task OnDamaged(DamageRecord record)
        {
            if (triggerCondition == TriggerCondition.OnDamage)
                await TriggerEvent();
        }
        
        private async Task OnDie(DeathRecord record)
        {
            if (triggerCondition == TriggerCondition.OnDeath)
                await TriggerEvent();
        }

        /// <summary>
        /// Logs on every trigger; CustomCallback is the only case with an action, and it does
        /// nothing when no callback is assigned.
        /// </summary>
        private async Task TriggerEvent()
        {
            Debug.Log("Triggering event");
            switch (triggerEvent)
            {
                case TriggerEventType.CustomCallback:
                    if (callback != null)
                        await callback();
                    break;
            }
        }
    }
}
