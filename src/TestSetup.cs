/*
 * Debug harness that starts a fight from an on-screen button. Execute hides every weapon view,
 * picks a random beast and loads the avatar and beast prefabs. It then waits for the player to
 * choose a weapon, builds level-based beast stats with the configured strength and weakness
 * modifiers, resets the global game data and hands everything to FightManager. Once the fight has
 * started, or if scene data arrives through OnReceivedData, the component destroys itself and the
 * button stops drawing.
 */
using BeastBreaker.AssetManagement;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Battle.Essences;
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using BeastBreaker.Player;
using BeastBreaker.Player.Weapons;
using BeastBreaker.Shared;
using BeastBreaker.Shared.StatTracking;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vo;

namespace BeastBreaker {
	public class TestSetup : MonoBehaviour, ISceneDataReceiver {
		//---------------------------------------
		// Inspector Properties
		//---------------------------------------

		public int beastCount = 1;
		public int level = 7;
		public AssetReferenceAvatar avatarPrefab;
		public BeastIdentity[] possibleBeasts;
		public BeastConditionType[] strongVsConditions;
		public BeastConditionType[] weakVsConditions;
		public Essence essencePrefab;
		public ConsumableData[] consumables;
		[Header("Weapon Choice")]
		public Equipment[] equipment;
		public ChoiceViewController choiceViewController;
		public SwordViewController swordViewController;
		public BowViewController bowViewController;
		public DaggerViewController daggerViewController;
		public HammerViewController hammerViewController;
		public SpellbookViewController spellbookViewController;

		//---------------------------------------
		// Lifecycle
		//---------------------------------------

		void OnGUI() {
			// The button is 300 by 150 pixels, centred horizontally, with its top edge 200 pixels
			// above the bottom of the screen. Each click calls Execute.
			if (UnityEngine.GUI.Button(new Rect(Screen.width / 2 - 150, Screen.height - 200, 300, 150), "Test Setup")) {
				Execute();
			}
		}

		//---------------------------------------
		// Methods
		//---------------------------------------

		async void Execute() {
			// Every weapon view starts hidden, so only the chosen one is shown after the choice.
			swordViewController.gameObject.SetActive(false);
			bowViewController.gameObject.SetActive(false);
			daggerViewController.gameObject.SetActive(false);
			hammerViewController.gameObject.SetActive(false);
			spellbookViewController.gameObject.SetActive(false);

			var beastIdentity = possibleBeasts.PickRandom();
			var loadedAvatarPrefab = await avatarPrefab.LoadAssetAsync().Task;
			var beastGO = await beastIdentity.battlePrefab.InstantiateAsync().Task;
			var beast = beastGO.GetComponent<Beast>();

			// weapon is set only inside the chosen Choice's callback, so it is read only after
			// ResolveChoices has finished.
			WeaponViewController weapon = null;
			List<Choice> choices = new List<Choice>() {
				new Choice("Sword", () => weapon = swordViewController, true),
				new Choice("Bow", () => weapon = bowViewController, false),
				new Choice("Dagger", () => weapon = daggerViewController, false),
				new Choice("Hammer", () => weapon = hammerViewController, false),
				new Choice("Spellbook", () => weapon = spellbookViewController, false),
			};
			await choiceViewController.ResolveChoices("Choose Weapon", choices);
			weapon.gameObject.SetActive(true);
			weapon.SetEquipment(equipment);

			// Each listed condition type becomes one modifier. For example, two strong conditions
			// and one weak condition add three modifiers.
			var stats = new BeastStats(beastIdentity, level);
			stats.modifiers.AddRange(strongVsConditions.Select(x => new BeastModifier { type = BeastModifier.Type.Strength, conditionType = x }));
			stats.modifiers.AddRange(weakVsConditions.Select(x => new BeastModifier { type = BeastModifier.Type.Weakness, conditionType = x }));

			// Game data is reset before this fight's tracking and expedition data are built. The
			// tracking data starts with an empty stats array.
			GlobalGameData.I.NewGame();
			var trackingData = new TrackingData {
				beastIdentity = beastIdentity,
				stats = new StatData[0]
			};
			var expeditionData = new ExpeditionData {
				renownReward = 1000
			};
			var sceneData = new SceneData(trackingData, expeditionData);
			await FightManager.I.StartFight(sceneData, loadedAvatarPrefab, weapon, essencePrefab, consumables, beast, stats);

			// Destroy(this) removes only this component, not its GameObject.
			Destroy(this);
		}

		public void OnReceivedData(SceneData data) {
			Destroy(this);
		}
	}
}
