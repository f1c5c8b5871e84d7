using System.Linq;
using BeastBreaker.Battle.Consumables;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Data;
using BeastBreaker.Example.Host;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.StatusEffects;
using UnityEngine;
using Xunit;

namespace BeastBreaker.Tests
{
    /// <summary>
    /// Each test starts its own fight with Play.Fight and drives it with step strings; the views
    /// are read from BattleScene.current's canvas.
    /// </summary>
    public class AbilityAndStatusTests
    {
        [Fact]
        public void AbilityViewsShowStepsAndCostAndTheHoverPopupFillsInTheVariables()
        {
            var play = Play.Fight(WeaponType.Sword).Do("hover Slash");
            var views = BattleScene.current.sword.abilityViews;

            // The sword's first ability shows its 5 steps with no cost, and the second shows a
            // cost of 10.
            Assert.Equal("5 steps", views[0].stepCountField.text);
            Assert.False(views[0].costContainer.activeSelf);
            Assert.Equal("10", views[1].costView.text.text);
            // Exactly one popup is expected while the pointer rests on one ability.
            var popup = Assert.Single(Popups());
            Assert.Equal("Slash", popup.title.text);
            Assert.Equal("Run 5 steps, dealing 1 damage to what you hit. Cores build up Stun.",
                popup.impactDescription.textField.text);
            // The exact colour tag and link ID are pinned here, so any change to how status names
            // are marked up breaks this check.
            Assert.Contains("gain <color=#FFD933><link=\"StatusEffects/Riposte\">Riposte</link></color>.",
                popup.effectDescription.textField.text);
            // A variable name the ability does not know is expected to print as -1, not throw or
            // stay as text.
            Assert.Equal("-1 steps", views[0].ability.GetDisplayString("[unknown] steps"));
        }

        [Fact]
        public void LeavingAnAbilityDismissesItsPopupSoTheNextHoverShowsTheAbilityAsItIsNow()
        {
            var play = Play.Fight(WeaponType.Hammer).Do("hover Smash");
            Assert.Contains("your combo (0)", Assert.Single(Popups()).impactDescription.textField.text);

            // The 60 frames run after the pointer leaves the ability, so the dismissed popup is
            // gone before the canvas is checked.
            play.Do("press 10", "aim 30", "fire", "frames 60");
            Assert.Empty(Popups());
            play.Do("hover Smash");
            // After one hit the combo reads 1, wrapped in the #4CD94C tag that also marks raised
            // steps in the bow test.
            Assert.Contains("your combo (<color=#4CD94C>1</color>)", Assert.Single(Popups()).impactDescription.textField.text);
        }

        [Fact]
        public void AnAbilityLinkSummonsANestedPopupAndAStatusLinkOnlyWarns()
        {
            var play = Play.Fight(WeaponType.Bow).Do("hover Quick Shot");
            var popup = Assert.Single(Popups());
            var link = Assert.Single(popup.impactDescription.textField.textInfo.linkInfo);
            // Both the link's ID and its visible text must match.
            Assert.Equal(("PlayerAbilities/Splinters", "Splinters"), (link.GetLinkID(), link.GetLinkText()));

            // Hovering a link inside a popup adds a second, nested popup rather than replacing the
            // first.
            play.Do("hover Splinters");
            Assert.Equal(2, Popups().Length);
            Assert.Equal("Splinters", Popups()[1].title.text);
            // Launch's ID is under StatusEffects, so no popup opens for it; the nested Splinters
            // popup also goes, which leaves one.
            play.Do("hover Launch");
            Assert.Single(Popups());
            Assert.Contains("Warning: Hovered over link with unknown data type: StatusEffects/Launch", play.log);
        }

        [Fact]
        public void LaunchAndStrengthRaiseAnArrowsStepsAndDamageButHasteDoesNot()
        {
            var play = Play.Fight(WeaponType.Bow);
            // Haste 2 is added beside Launch 1 and Strength 1 to show that the arrow's 9 steps and
            // 2 damage do not count it.
            Debug(play, Add("IncreaseHaste", 2), Add("IncreaseLaunch", 1), Add("IncreaseStrength", 1));
            play.Do("hover Quick Shot");

            Assert.Equal("<color=#4CD94C>9</color> steps", BattleScene.current.bow.abilityViews[0].stepCountField.text);
            Assert.StartsWith("Shoot an arrow <color=#4CD94C>9</color> steps: <color=#4CD94C>2</color> damage",
                Assert.Single(Popups()).impactDescription.textField.text);
        }

        [Fact]
        public void StatusEffectsStackShowAndLeaveOnTheirTurn()
        {
            var play = Play.Fight(WeaponType.Sword);
            // Vigor's two adds sum to 3, while Parry's second add leaves it at 2.
            Debug(play, Add("Vigor", 2), Add("Vigor", 1), Add("Parry", 2), Add("Parry", 1), Add("Retaliate", 2),
                Add("Riposte", 1), Add("IncreaseHaste", 2));
            var legCore = Part(play, "Leg Core");

            // Shown() sorts its strings, so this list must stay in sorted order.
            Assert.Equal(new[] { "Haste 2", "Parry 2", "Retaliate 2", "Riposte 1", "Vigor 3" }, Shown());
            var slash = BattleScene.current.sword.abilityViews[0];
            // Haste 2 takes Slash from its 5 steps to 7.
            Assert.Equal("<color=#4CD94C>7</color> steps", slash.stepCountField.text);
            play.Do("press 14");
            Assert.Contains("[Stamp] PARRIED", play.log);
            Assert.Equal(5, play.avatar.entity.health.amount);
            Assert.Equal(6, legCore.entity.health.amount);
            Assert.Equal(3, play.avatar.actions.amount);
            // After the turn, Parry is down by one, Retaliate and Riposte are gone, and Haste and
            // Vigor stay.
            Assert.Equal(new[] { "Haste 2", "Parry 1", "Vigor 3" }, Shown());
        }

        [Fact]
        public void HardenedTurnsAThornsDamageIntoBlockAndInvulnerableTakesNone()
        {
            var play = Play.Fight(WeaponType.Sword);
            Debug(play, Move("-450 -450"), Add("Hardened", 1)).Do("press 10", "aim 26", "fire");
            // The thorn still costs 1 health and the avatar gains 1 block; Hardened then no longer
            // shows at 1.
            Assert.Equal((4, 1), (play.avatar.entity.health.amount, play.avatar.entity.block.amount));
            Assert.DoesNotContain("Hardened 1", Shown());

            // Block goes back to 0 first, so the unchanged 4 health comes from Invulnerable and
            // not from leftover block.
            Debug(play, Move("-450 -450"), "click Set Avatar Block", "type 0", Add("Invulnerable", 1));
            play.Do("aim 26", "fire");
            Assert.True(Part(play, "Knee Spike").entity.health.amount < 3);
            Assert.Equal(4, play.avatar.entity.health.amount);
        }

        [Fact]
        public void VigorAddsOneDamageAndConcentrationMakesTheNextChargedAbilityFree()
        {
            var play = Play.Fight(WeaponType.Sword);
            Debug(play, Move("-450 -300"), Add("Concentration", 1), Add("Vigor", 1)).Do("press 10", "aim 45", "fire");
            // Back Scale 4 ends at 1 from the slash plus Vigor's extra point; Vigor is then spent
            // and the slash's Riposte shows.
            Assert.Equal(1, Part(play, "Back Scale 4").entity.health.amount);
            Assert.Equal(new[] { "Concentration 1", "Riposte 1" }, Shown());

            var bash = play.avatar.weapon.playerAbilities[1];
            // Concentration makes Bash's cost read 0; using Bash leaves charge at 5, puts the cost
            // back to 10 and uses up Concentration.
            Assert.Equal(0, bash.chargeCost.amount);
            play.Do("press 11", "aim 45", "fire");
            Assert.Equal(5, play.avatar.charge.amount);
            Assert.Equal(10, bash.chargeCost.amount);
            Assert.DoesNotContain("Concentration 1", Shown());

            // The spent Vigor adds nothing to the next turn's slash: Back Scale 6 loses only the slash's 1.
            Debug(play, Move("500 -15")).Do("press 10", "aim 180", "fire");
            Assert.Equal(2, Part(play, "Back Scale 6").entity.health.amount);
        }

        [Fact]
        public void ProtectionWardsOffANegativeEffectAndIsSpent()
        {
            // The example's effects are all positive: Parry is marked negative, and Protection always prevents.
            var play = Play.Fight(WeaponType.Sword);
            var parry = (GameObject)EngineHost.GetAsset("Assets/Battle/PlayerStatusEffects/Parry.prefab");
            parry.GetComponent<StatusEffect>().effectType = StatusEffect.EffectType.Negative;
            Debug(play, Add("Protection", 1));
            // A chance of 1 takes out the roll, so the result does not depend on the fight's seed.
            play.avatar.GetComponentInChildren<ProtectionStatus>().preventChance = 1f;

            Debug(play, Add("Parry", 1));
            // No status is left at all: Parry never landed and Protection was spent on it.
            Assert.Empty(Shown());
            Assert.Null(play.avatar.GetComponentInChildren<StatusEffect>());
        }

        [Fact]
        public void AConsumableUseSpendsOneAndTheLastUseRemovesItsSlot()
        {
            var play = Play.Fight(WeaponType.Sword);
            Debug(play, Move("-400 -500")).Do("click ConsumableSlot", "aim 45", "fire");
            var slot = BattleScene.current.canvas.GetComponentsInChildren<ConsumableSlotView>().Single();
            // After one use the slot's count reads 1; the next use is the last, so the Consumable
            // and its slot view both go.
            Assert.Equal("1", slot.GetComponentInChildren<BeastBreaker.Resources.ResourceView>().text.text);
            Assert.Equal(1, Part(play, "Knee Spike").entity.health.amount);
            Assert.Equal(2, play.avatar.actions.amount);

            play.Do("aim 45", "fire");
            Assert.Empty(play.avatar.GetComponentsInChildren<Consumable>());
            Assert.Empty(BattleScene.current.canvas.GetComponentsInChildren<ConsumableSlotView>());
        }

        /// <summary>
        /// These steps add one status with a value; they are meant to run inside Debug.
        /// </summary>
        private static string[] Add(string status, int value)
        {
            return new[] { "click Add Avatar Status Effect", $"choose {status}", $"type {value}" };
        }

        /// <summary>
        /// Move Avatar is clicked both before and after the target click.
        /// </summary>
        private static string[] Move(string point)
        {
            return new[] { "click Move Avatar", $"clickat {point}", "click Move Avatar" };
        }

        /// <summary>
        /// Wraps the steps in BackQuote presses. Each step is a string or a string array; anything
        /// else throws InvalidCastException at the cast. Returns play so calls chain.
        /// </summary>
        private static Play Debug(Play play, params object[] steps)
        {
            play.Do("key BackQuote");
            foreach (object step in steps)
            {
                play.Do(step as string[] ?? new[] { (string)step });
            }

            return play.Do("key BackQuote");
        }

        private static BeastPart Part(Play play, string name)
        {
            // Includes inactive parts; Single throws when no part, or more than one part, has the
            // name.
            return play.beast.GetComponentsInChildren<BeastPart>(true).Single(part => part.name == name);
        }

        private static PlayerAbilityDetailView[] Popups()
        {
            return BattleScene.current.canvas.GetComponentsInChildren<PlayerAbilityDetailView>();
        }

        private static string[] Shown()
        {
            // Each entry is "name value", for example "Vigor 3"; sorting means the checks do not
            // depend on the order of the views.
            return BattleScene.current.canvas.GetComponentsInChildren<StatusEffectView>()
                .Select(view => $"{view.statusEffect.displayName} {view.valueView.text.text}")
                .OrderBy(text => text)
                .ToArray();
        }
    }
}
