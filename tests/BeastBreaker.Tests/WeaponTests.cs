/*
 * Checks each weapon's abilities, consumables and turn refills in scripted fights. A test starts a
 * fight with Play.Fight, uses press commands to pick abilities or clicks the consumable slot, then
 * aims and fires before asserting on actions, charge, ammo, dagger counts, combos or the turn
 * counter. Spending the last action ends the turn, which shows up as fullTurnCount 1 and actions
 * back at 2. Beast "1" is used where the beast's reply must not change the avatar's actions.
 */
using System.Collections.Generic;
using BeastBreaker.Battle.Consumables;
using BeastBreaker.Data;
using BeastBreaker.Player.Ability;
using Xunit;

namespace BeastBreaker.Tests
{
    public class WeaponTests
    {
        [Fact]
        public void SwordAbilitiesSpendAnActionAndTheirChargeAndActionsRefillNextTurn()
        {
            // The beetle's attack misses the avatar here, so Riposte adds no action.
            var play = Play.Fight(WeaponType.Sword, options => options.beast = "1");
            // Charge is set to 10 so the second ability can spend all of it.
            play.avatar.charge.SetAmount(10);

            play.Do("press 10", "aim 21", "fire");
            // The first ability takes one of the two actions and none of the charge.
            Assert.Equal(1, play.avatar.actions.amount);
            Assert.Equal(10, play.avatar.charge.amount);

            play.Do("press 11", "aim 200", "fire");
            // The second ability empties the charge and uses the last action, so a full turn
            // passes and actions refill to 2.
            Assert.Equal(0, play.avatar.charge.amount);
            Assert.Equal(1, play.fight.fullTurnCount);
            Assert.Equal(2, play.avatar.actions.amount);
        }

        [Fact]
        public void SwordConsumableSpendsNoActionAndNothingIsChosenWithoutActions()
        {
            var play = Play.Fight(WeaponType.Sword, options => options.beast = "1");

            play.Do("click ConsumableSlot", "aim 21", "fire", "press 3");
            // The consumable leaves both actions in place and brings its uses down to 1.
            Assert.Equal(2, play.avatar.actions.amount);
            Assert.Equal(1, play.avatar.GetComponentInChildren<Consumable>().uses.amount);

            // With no actions left, neither an ability press nor the consumable slot puts the
            // avatar into aiming.
            play.avatar.actions.SetAmount(0);
            play.Do("press 10");
            Assert.False(play.avatar.isAiming);
            play.Do("click ConsumableSlot");
            Assert.False(play.avatar.isAiming);
        }

        [Fact]
        public void BowShotSpendsItsAmmoVolleyShootsAnArrowPerAmmoAndAmmoRefills()
        {
            var play = Play.Fight(WeaponType.Bow);

            play.Do("press 10", "aim 30", "fire");
            // A shot spends one of the 3 ammo.
            Assert.Equal(2, play.avatar.ammo.amount);

            play.Do("press 11");
            // The volley loads one projectile for each of the 2 remaining ammo.
            Assert.Equal(2, play.avatar.loadedProjectiles.Count);
            play.Do("aim 40", "fire");
            Assert.Equal(1, play.fight.fullTurnCount);
            // The volley ends the turn and ammo refills to 3.
            Assert.Equal(3, play.avatar.ammo.amount);
        }

        [Fact]
        public void DaggerGainsChargeEachTurnAndAThrownDaggerIsPickedUpAgain()
        {
            var play = Play.Fight(WeaponType.Dagger);
            var daggers = (DaggerAbility)play.avatar.weapon.playerAbilities[0];
            // The dagger weapon starts with 20 charge.
            Assert.Equal(20, play.avatar.charge.amount);

            play.Do("press 10", "aim 180", "fire");
            // A throw drops the dagger count by one, to 2, and the second ability brings it back
            // to 3 while spending 10 charge.
            Assert.Equal(2, daggers.count.amount);

            play.Do("press 11", "aim 180", "fire");
            Assert.Equal(3, daggers.count.amount);
            Assert.Equal(10, play.avatar.charge.amount);

            play.Do("press 14");
            // Ending the turn adds 20 charge, from 10 to 30.
            Assert.Equal(30, play.avatar.charge.amount);
        }

        [Fact]
        public void DaggerWithNoDaggersInHandCannotThrowAndTheTurnEndsWithoutCharge()
        {
            var play = Play.Fight(WeaponType.Dagger);
            var views = play.avatar.weapon.abilityViews;

            // Three throws use up every dagger, so aiming stops and the first ability's button is
            // disabled while the second stays usable.
            play.Do("press 10", "aim 180", "fire", "fire", "fire");
            Assert.False(play.avatar.isAiming);
            Assert.False(views[0].button.interactable);
            Assert.True(views[1].button.interactable);

            play.Do("press 11", "aim 90", "fire");
            Assert.Equal(1, play.fight.fullTurnCount);
            Assert.Equal(0, ((DaggerAbility)views[0].ability).count.amount);
        }

        [Fact]
        public void HammerComboRisesOnUseFallsOnTheOtherAndAddsSteps()
        {
            var play = Play.Fight(WeaponType.Hammer);
            var smash = (HammerAbility)play.avatar.weapon.playerAbilities[0];
            var quake = (HammerAbility)play.avatar.weapon.playerAbilities[1];

            play.Do("press 10", "aim 30", "fire");
            // Each use raises its own combo by one and resets the other's, and the step count
            // follows: 5 for smash at combo 1, 4 for quake at combo 1.
            Assert.Equal(1, smash.combo.amount);
            Assert.Equal(0, quake.combo.amount);
            Assert.Equal(5, (int)smash.GetSteps());

            play.Do("press 11", "aim 200", "fire");
            Assert.Equal(0, smash.combo.amount);
            Assert.Equal(1, quake.combo.amount);
            Assert.Equal(4, (int)quake.GetSteps());
            Assert.Equal(1, play.fight.fullTurnCount);
            Assert.Equal(2, play.avatar.actions.amount);
        }

        [Fact]
        public void SpellbookRefillsChargeAndShufflesItsSpreadEachTurn()
        {
            var play = Play.Fight(WeaponType.Spellbook, options => options.beast = "1");
            var spells = play.avatar.weapon.playerAbilities;
            var views = play.avatar.weapon.abilityViews;
            // Records where the spread shown in views 2 and 3 begins among the spells; views[3]
            // must always hold the spell after views[2].
            var spreads = new HashSet<int>();

            play.Do("press 10", "aim 30", "fire");
            // Charge reads 40 after the first spell and 50 after the five turns.
            Assert.Equal(40, play.avatar.charge.amount);
            for (int turn = 0; turn < 5; turn++)
            {
                int first = spells.IndexOf(views[2].ability);
                Assert.Same(spells[first + 1], views[3].ability);
                spreads.Add(first);
                play.Do("press 14");
            }

            Assert.Equal(50, play.avatar.charge.amount);
            // Over five turns the spread starts only at index 2 or 4.
            Assert.Equal(new HashSet<int> { 2, 4 }, spreads);
        }

        [Fact]
        public void SpellCostingMoreThanTheChargeCannotBeCastAndTheTurnEndsWhenNoneCanBe()
        {
            var play = Play.Fight(WeaponType.Spellbook, options => options.beast = "1");
            var views = play.avatar.weapon.abilityViews;
            // 15 charge is below the first spell's cost but enough for the second, which the
            // button states confirm.
            play.avatar.charge.SetAmount(15);

            play.Do("press 10", "aim 30", "fire");
            Assert.False(play.avatar.isAiming);
            Assert.False(views[0].button.interactable);
            Assert.True(views[1].button.interactable);

            // Once the second spell is cast no spell is affordable, so the turn ends.
            play.Do("press 11", "aim 30", "fire");
            Assert.Equal(1, play.fight.fullTurnCount);
        }
    }
}
