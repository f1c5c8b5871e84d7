/*
 * Builds a battle from the scene data it receives. It hides every weapon view, loads the avatar
 * prefab and instantiates the tracked beast's battle prefab. It then shows the view for the
 * avatar's selected weapon with its equipped item, loads the essence asset for the tracked type
 * and strength, and hands all of it to FightManager.I.StartFight. Once the fight has started, a
 * player-started fight tops up the avatar's charge. Each load is awaited in turn, so these steps
 * always run in this order.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BeastBreaker.Player;
using BeastBreaker.Beasts;
using BeastBreaker.Data;
using BeastBreaker.Shared;
using BeastBreaker.Resources;
using BeastBreaker.Player.Weapons;
using BeastBreaker.Battle.Essences;
using BeastBreaker.AssetManagement;

namespace BeastBreaker.Battle
{
    public class BattleSetup : MonoBehaviour, ISceneDataReceiver
    {
        public AssetReferenceAvatar avatarPrefab;

        [HeaderAttribute("Weapon Choice")]
        public SwordViewController swordViewController;
        public BowViewController bowViewController;
        public DaggerViewController daggerViewController;
        public HammerViewController hammerViewController;
        public SpellbookViewController spellbookViewController;

        [HeaderAttribute("Essence")]
        public AssetReferenceEssence explosiveEssence;
        public AssetReferenceEssence explosiveStrongEssence;
        public AssetReferenceEssence acidEssence;
        public AssetReferenceEssence acidStrongEssence;
        public AssetReferenceEssence poisonEssence;
        public AssetReferenceEssence poisonStrongEssence;
                
        /// <summary>
        /// Being async void, callers cannot await this or see its exceptions; everything after the
        /// first await runs only once the loads finish.
        /// </summary>
        public async void OnReceivedData(SceneData data)
		{
            // All five views are turned off first so that only the one picked below ends up
            // active.
            swordViewController.gameObject.SetActive(false);
            bowViewController.gameObject.SetActive(false);
            daggerViewController.gameObject.SetActive(false);
            hammerViewController.gameObject.SetActive(false);
            spellbookViewController.gameObject.SetActive(false);
            TrackingData trackingData = data.GetData<TrackingData>();

            // Load the data
            var loadedAvatarPrefab = await avatarPrefab.LoadAssetAsync<Player.Avatar>().Task;
            var beastObj = await trackingData.beastIdentity.battlePrefab.InstantiateAsync().Task;
            var beast = beastObj.GetComponent<Beast>();

            // Set the avatar's weapon
            WeaponViewController weapon = null;

            switch (GlobalGameData.I.avatarData.equipment.selectedWeapon)
            {
                case WeaponType.Sword:
                    weapon = swordViewController;
                    break;
                case WeaponType.Bow:
                    weapon = bowViewController;
                    break;
                case WeaponType.Hammer:
                    weapon = hammerViewController;
                    break;
                case WeaponType.Dagger:
                    weapon = daggerViewController;
                    break;
                case WeaponType.Spellbook:
                    weapon = spellbookViewController;
                    break;
            }
            
            weapon.gameObject.SetActive(true);
            weapon.SetEquipment(GlobalGameData.I.avatarData.equipment.GetEquipped(GlobalGameData.I.avatarData.equipment.selectedWeapon));

            // Set the current essence, but first load the asset
            Essence essence = null;
            // Strength 1 picks the normal asset and any other strength the strong one; an essence
            // type outside these three cases leaves essence null when it is passed to StartFight.
            switch (trackingData.essenceType)
            {
                case EssenceType.Acid:
                    essence = await (trackingData.essenceStrength == 1 ? acidEssence : acidStrongEssence).LoadAssetAsync<Essence>().Task;
                    break;
                case EssenceType.Explosive:
                    essence = await (trackingData.essenceStrength == 1 ? explosiveEssence : explosiveStrongEssence).LoadAssetAsync<Essence>().Task;
                    break;
                case EssenceType.Poison:
                    essence = await (trackingData.essenceStrength == 1 ? poisonEssence : poisonStrongEssence).LoadAssetAsync<Essence>().Task;
                    break;
            }            
            await FightManager.I.StartFight(data, loadedAvatarPrefab, weapon, essence, trackingData.consumables, beast, trackingData.beastStats);

            if (trackingData.didPlayerStartFight)
            {
                Resource charge = FightManager.I.avatar.charge;
                charge.canGoPastMax = true;
                // The bonus is 20% of max rounded down, e.g. max 47 gives 9; canGoPastMax is
                // switched on only around this Gain so the bonus can lift charge above max, then
                // switched off again.
                charge.Gain(Mathf.FloorToInt(charge.max * 0.2f));
                charge.canGoPastMax = false;
            }
        }
    }
}
