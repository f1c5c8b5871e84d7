/*
 * Provides the base for a status effect on an avatar, holding a display name, icon, type and a
 * value Resource. Initialize stores the avatar, creates the value and starts the subclass
 * listeners; OnDestroy stops them. OnDuplicateAdded decides how a repeat application changes the
 * existing value.
 */
using BeastBreaker.Data;
using BeastBreaker.Records;
using BeastBreaker.Resources;
using UnityEngine;

namespace BeastBreaker.Player.StatusEffects
{
    public abstract class StatusEffect : MonoBehaviour
    {
        public enum DuplicateBehavior
        {
            Reset,
            Add,
        }

        public enum EffectType
        {
            Positive,
            Negative,
        }

        public string displayName;
        public Sprite icon;
        public DuplicateBehavior duplicateBehavior;
        public EffectType effectType;

        public Resource value { get; private set; }
        protected Avatar avatar;

        public void Initialize(Avatar avatar, int initialValue)
        {
            this.avatar = avatar;
            value = new Resource(initialValue);

            StartListeners();
        }

        protected abstract void StartListeners();

        protected abstract void StopListeners();

        private void OnDestroy()
        {
            StopListeners();
        }

        /// <summary>
        /// The parameter shadows the value property, hence this.value. Reset keeps the larger
        /// amount: 2 then 3 becomes 3, while 2 then 1 stays 2. Add sums them, so 2 then 3 becomes
        /// 5.
        /// </summary>
        public void OnDuplicateAdded(int value)
        {
            switch (duplicateBehavior)
            {
                case DuplicateBehavior.Reset:
                    if (value > this.value)
                    {
                        this.value.SetAmount(value);
                    }
                    break;
                case DuplicateBehavior.Add:
                    this.value.Gain(value);
                    break;
            }
        }
    }
}
