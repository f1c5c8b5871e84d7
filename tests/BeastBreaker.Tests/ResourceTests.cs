/*
 * Checks Resource, an integer amount held against a max, and the events it raises when that amount
 * changes. The assertions show the rules: gains stop at the max unless the third argument allows
 * passing it, a max of -1 leaves the amount uncapped, and losses stop at 0. They also show that an
 * extra amount survives SetMax with GainCurrent.
 */
using System.Collections.Generic;
using BeastBreaker.Resources;
using Xunit;

namespace BeastBreaker.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void AmountStaysBetweenZeroAndMaxUnlessItMayGoPast()
        {
            var capped = new Resource(2, 3);
            capped.Gain(5);
            Assert.Equal(3, (int)capped);
            Assert.True(capped.isAtMax);
            capped.Lose(10);
            Assert.Equal(0, capped.amount);
            Assert.True(capped.isEmpty);

            var uncapped = new Resource(2, -1);
            uncapped.Gain(100);
            Assert.Equal(102, uncapped.amount);

            var pastMax = new Resource(2, 3, true);
            pastMax.Gain(5);
            Assert.Equal(7, pastMax.amount);

            var actions = new Resource(2, 2);
            actions.SetAmount(3); // an extra action stays when the max is set again
            actions.SetMax(2, ResourceMaxBehaviour.GainCurrent);
            Assert.Equal(3, actions.amount);
        }

        [Fact]
        public void EveryLossAgainstZeroPushesZeroButItBecomesZeroOnce()
        {
            var flee = new Resource(1, 1, true);
            var pushed = new List<int>();
            int becameZero = 0;
            flee.onPushedZero += record => pushed.Add(record.resultAmount);
            flee.onBecomeZero += record => becameZero++;

            // Starting at 1, the first loss takes the amount to 0 and raises both events. The next
            // two losses only push against zero, so onBecomeZero fires once.
            flee.Lose(1);
            flee.Lose(1);
            flee.Lose(1);

            Assert.Equal(new[] { 0, 0, 0 }, pushed);
            Assert.Equal(1, becameZero);
        }

        [Fact]
        public void ChangesAreReportedWithTheirStartAndResult()
        {
            var health = new Resource(5, 5);
            var records = new List<(int, int)>();
            health.onChangeAmount += record => records.Add((record.startAmount, record.resultAmount));

            health.Lose(2);
            health.Gain(1);
            health.FillToMax();
            health.Gain(1);

            // FillToMax from 4 records (4, 5). The last Gain, made at the max, records nothing.
            Assert.Equal(new[] { (5, 3), (3, 4), (4, 5) }, records);
        }
    }
}
