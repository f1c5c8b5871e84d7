/*
 * Binds an event component to its ability and lets it hear about listener starts and stops and
 * about projectiles being added or removed. The generic form names, through T, the interface its
 * effects implement. On Initialize it collects child components of that type and initializes those
 * that are PlayerAbilityEffect. Variable lookups go through those effects in order.
 */
using BeastBreaker.Records;
using System;
using UnityEngine;

namespace BeastBreaker.Player.Ability
{
    public abstract class PlayerAbilityEvent : MonoBehaviour
    {
        /// <summary>
        /// The interface that effects under this event are expected to implement;
        /// PlayerAbilityEffect.IsParentValid checks against it.
        /// </summary>
        public abstract Type eventInterfaceType { get; }
        public PlayerAbility ability { get; private set; }

        public virtual void Initialize(PlayerAbility ability)
        {
            this.ability = ability;
        }

        public virtual void StartListeners() { }
        public virtual void StopListeners() { }
        public virtual void OnProjectileAdded(Projectile projectile) { }
        public virtual void OnProjectileRemoved(Projectile projectile) { }
        public abstract Variable GetVariable(string variableName);
    }

    public abstract class PlayerAbilityEvent<T> : PlayerAbilityEvent
    {
        public override Type eventInterfaceType => typeof(T);
        protected T[] effects;

        public override void Initialize(PlayerAbility ability)
        {
            base.Initialize(ability);

            // Also picks up matches on this GameObject itself; only those that are
            // PlayerAbilityEffect get initialized.
            effects = GetComponentsInChildren<T>();
            foreach (var effect in effects)
            {
                if (effect is PlayerAbilityEffect)
                {
                    var paffect = effect as PlayerAbilityEffect;
                    paffect.Initialize(this);
                }
            }
        }

        /// <summary>
        /// Returns the first effect result other than -1; entries of T that are not
        /// PlayerAbilityEffect are skipped.
        /// </summary>
        public override Variable GetVariable(string variableName)
        {
            foreach (var effect in effects)
            {
                if (effect is PlayerAbilityEffect)
                {
                    var paffect = effect as PlayerAbilityEffect;
                    var variable = paffect.GetVariable(variableName);
                    if (variable != -1)
                    {
                        return variable;
                    }
                }
            }

            return -1;
        }
    }
}
