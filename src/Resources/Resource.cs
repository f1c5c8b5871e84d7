using System;
using System.Threading.Tasks;
using UnityEngine;

namespace BeastBreaker.Resources
{
    /// <summary>
    /// A whole-number amount that is gained and lost (health, block, actions, ammo, charge, flee, stats, uses...),
    /// never below 0 and, when it has a max (max >= 0), not raised past it unless <see cref="canGoPastMax"/>.
    /// <see cref="SetAmount"/> and <see cref="SetMax"/> with SET_AMOUNT set the amount outright (an extra action
    /// above the max stays until it is spent); gains only ever cap what they add.
    /// </summary>
    public class Resource
    {
        public const int NoMax = -1;

        public AsyncCallback<ResourceChangeRecord> onChangeAmount = new AsyncCallback<ResourceChangeRecord>();
        /// <summary>Raised by a loss that leaves the amount at 0, also when it already was 0.</summary>
        public AsyncCallback<ResourceChangeRecord> onPushedZero = new AsyncCallback<ResourceChangeRecord>();
        /// <summary>Raised when the amount goes from above 0 to 0.</summary>
        public AsyncCallback<ResourceChangeRecord> onBecomeZero = new AsyncCallback<ResourceChangeRecord>();

        public int amount { get; private set; }
        public int max { get; private set; }
        public int startAmount { get; private set; }
        public bool canGoPastMax { get; set; }

        public bool hasMax => max >= 0;
        public bool isEmpty => amount <= 0;
        public bool isAtMax => hasMax && amount >= max;
        /// <summary>
        /// Gives 0 with no max or a max of 0, so it never divides by zero.
        /// </summary>
        public float percent => max > 0 ? (float)amount / max : 0f;

        public Resource() : this(0, NoMax, false)
        {
        }

        public Resource(int amount) : this(amount, NoMax, false)
        {
        }

        public Resource(int amount, int max) : this(amount, max, false)
        {
        }

        public Resource(int amount, int max, bool canGoPastMax)
        {
            this.max = max;
            this.canGoPastMax = canGoPastMax;
            // The start amount is clamped like any change: new Resource(7, 5) holds 5, new
            // Resource(-2) holds 0.
            this.amount = Math.Max(0, hasMax && !canGoPastMax ? Math.Min(amount, max) : amount);
            startAmount = this.amount;
        }

        public static implicit operator int(Resource resource)
        {
            return resource.amount;
        }

        public override string ToString()
        {
            return amount.ToString();
        }

        #region Changes

        public Task Gain(int gain)
        {
            return ChangeTo(amount + gain, true, false);
        }

        public Task Lose(int loss)
        {
            // Only a positive loss counts as a loss, so Lose(0) or a negative loss never raises
            // onPushedZero.
            return ChangeTo(amount - loss, true, loss > 0);
        }

        public Task LoseAll()
        {
            // At 0 this is Lose(0), which is not a loss and raises nothing.
            return Lose(amount);
        }

        public Task FillToMax()
        {
            if (!hasMax || amount >= max)
            {
                return Task.CompletedTask;
            }

            return ChangeTo(max, true, false);
        }

        /// <summary>
        /// Sets the amount outright (not below 0; the max does not cap it).
        /// </summary>
        public void SetAmount(int newAmount)
        {
            Observe(ChangeTo(newAmount, false, false));
        }

        public void SetMax(int newMax, ResourceMaxBehaviour behaviour)
        {
            int oldMax = max;
            int start = amount;
            int target = amount;

            switch (behaviour)
            {
                case ResourceMaxBehaviour.SET_AMOUNT:
                    target = newMax;
                    break;
                case ResourceMaxBehaviour.GainCurrent:
                    // The amount moves by as much as the max: max 5 to 8 with amount 3 gives 6.
                    // From no max, the old max counts as 0.
                    target = amount + (newMax - Math.Max(oldMax, 0));
                    break;
            }

            max = newMax;
            if (hasMax && !canGoPastMax)
            {
                // A lower max keeps an amount already above it: amount 6, max 8 to 4 keeps 6.
                target = Math.Min(target, Math.Max(start, max));
            }

            amount = Math.Max(0, target);

            if (amount != start || max != oldMax)
            {
                // Raised with changed set also when only the max moved; never a loss, so no
                // onPushedZero.
                Observe(RaiseEvents(start, true, false));
            }
        }

        private Task ChangeTo(int target, bool capAtMax, bool isLoss)
        {
            int start = amount;

            if (capAtMax && hasMax && !canGoPastMax && target > start)
            {
                // A gain is capped by the max, but never takes away what is already above it.
                target = Math.Min(target, Math.Max(start, max));
            }

            amount = Math.Max(0, target);

            // An unchanged amount raises nothing, except a loss at 0, which still raises
            // onPushedZero.
            if (amount == start && !(isLoss && amount == 0))
            {
                return Task.CompletedTask;
            }

            return RaiseEvents(start, amount != start, isLoss);
        }

        /// <param name="changed">whether the amount (or the max) changed: raises onChangeAmount</param>
        private async Task RaiseEvents(int start, bool changed, bool isLoss)
        {
            var record = new ResourceChangeRecord(this, start, amount);

            // Each event is awaited before the next: onChangeAmount, then onBecomeZero, then
            // onPushedZero.
            if (changed)
            {
                await onChangeAmount.Invoke(record);
            }

            if (start > 0 && amount == 0)
            {
                await onBecomeZero.Invoke(record);
            }

            if (isLoss && amount == 0)
            {
                await onPushedZero.Invoke(record);
            }
        }

        /// <summary>
        /// For the void changes: a handler's exception is thrown at once when the handlers finished synchronously,
        /// and logged when they finish later.
        /// </summary>
        private static void Observe(Task task)
        {
            if (task.IsCompleted)
            {
                // GetResult rethrows the handler's own exception, not an AggregateException.
                task.GetAwaiter().GetResult();
                return;
            }

            task.ContinueWith(t => Debug.LogException(t.Exception.GetBaseException()),
                TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }

        #endregion
    }
}
