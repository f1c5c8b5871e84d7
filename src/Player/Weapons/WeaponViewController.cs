/*
 * Runs the player's turn in battle. It spawns one ability per ability the equipped items list,
 * binds them to the on-screen buttons, then loops: the player selects, aims and fires affordable
 * abilities until they end the turn or can afford none. Selections come from button clicks,
 * consumables and Rewired actions read in Update, and all of them go through TryChoosingAbility.
 * selectedAbility and the resolve cancellation source are the shared state, so deselecting or
 * ending the turn cancels any aim in progress. SetEquipment must run before EquipTo, and Unequip
 * reverses EquipTo's subscriptions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BeastBreaker.Battle.Consumables;
using BeastBreaker.Battle.Essences;
using BeastBreaker.Data.Equipment;
using BeastBreaker.Player.Ability;
using UnityAsync;
using Rewired;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Vo;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Velsazo;

namespace BeastBreaker.Player.Weapons
{
    public abstract class WeaponViewController : VoBehaviour
    {
        /// <summary>
        /// Rewired action ids for player 0, read in Update.
        /// </summary>
        private const int CancelAbilityAction = 3;
        private const int Ability1Action = 10;
        private const int Ability2Action = 11;
        private const int Ability3Action = 12;
        private const int Ability4Action = 13;
        private const int EndTurnAction = 14;

        /// <summary>
        /// Button slots in display order: slot i shows the i-th spawned ability, and Update reads
        /// slots 0 to 3 directly by index.
        /// </summary>
        [RequireReference] public List<PlayerAbilityView> abilityViews;
        [RequireReference] public Button endTurnButton;
        [RequireReference] public CanvasGroup canvasGroup;
        [RequireReference] public EssenceView essenceView;
        [RequireReference] public ConsumablesView consumablesView;

        /// <summary>
        /// Grows with each SetEquipment call; EquipTo spawns abilities from everything it holds at
        /// that moment.
        /// </summary>
        private List<Equipment> equipment = new List<Equipment>();

        public Avatar avatar { get; private set; }
        public List<PlayerAbility> playerAbilities { get; private set; }

        /// <summary>
        /// Re-evaluated on every read; it is false when there are no abilities, which ends the turn
        /// loop at once.
        /// </summary>
        private bool canAffordAtLeastOneAbility => playerAbilities.Any(ability => CanAffordAbility(ability));

        /// <summary>
        /// Set true by ResolveTurn and cleared by EndTurn, which both ends the loop and releases
        /// WaitUntilAbilityIsSelected.
        /// </summary>
        private bool canUseAbilities;
        protected PlayerAbility selectedAbility;
        /// <summary>
        /// Non-null only while a selected ability is being resolved; cancelling it stops the aim
        /// loop.
        /// </summary>
        private CancellationTokenSource resolveAbilityCTS;

        public virtual async Task EquipTo(Avatar avatar)
        {
            this.avatar = avatar;
            avatar.weapon = this;

            playerAbilities = new List<PlayerAbility>();

            // Each spawn is awaited before the next, so playerAbilities keeps item order and then
            // ability order. For example, items with 2 and 1 abilities fill slots 0 to 2, and with
            // four views slot 3 is hidden.
            foreach (var data in equipment.SelectMany(x => x.GetAllAbilities()))
            {
                var spawn = await data.battlePrefab.InstantiateAsync(transform, false).Task;
                var ability = spawn.GetComponent<PlayerAbility>();
                ability.Initialize(avatar.gameObject);
                playerAbilities.Add(ability);
            }

            for (int i = 0; i < abilityViews.Count; i++)
            {
                if (i < playerAbilities.Count)
                {
                    var ability = playerAbilities[i];
                    abilityViews[i].gameObject.SetActive(true);
                    abilityViews[i].SetAbility(ability);
                    abilityViews[i].SetKeyHint(i);
                    abilityViews[i].onClickAbility += OnClickAbility;
                }
                else
                {
                    abilityViews[i].gameObject.SetActive(false);
                }
            }

            // The panel starts locked and dark until ChooseAndResolveAnAbility enables it.
            canvasGroup.interactable = false;

            essenceView.SetAvatar(avatar);

            avatar.onConsumableRemoved += OnConsumableRemoved;
            consumablesView.SetAvatar(avatar);
            consumablesView.onConsumableClicked += OnConsumableClicked;

            DisableAllAbilities();
        }

        /// <summary>
        /// Removes each button's click handler and ability, then drops the consumable subscriptions
        /// and the avatar reference.
        /// </summary>
        public virtual void Unequip()
        {
            foreach (var abilityView in abilityViews)
            {
                abilityView.onClickAbility -= OnClickAbility;
                abilityView.ClearAbility();
            }

            consumablesView.onConsumableClicked -= OnConsumableClicked;

            avatar.onConsumableRemoved -= OnConsumableRemoved;
            avatar = null;
        }

        public void SetEquipment(IEnumerable<Equipment> equipment)
        {
            this.equipment.AddRange(equipment);
        }

        /// <summary>
        /// Each pass resolves at most one ability; a cancelled aim simply loops again while the
        /// turn is open and charge covers some cost. After the turn ends it waits a quarter second
        /// before returning.
        /// </summary>
        public virtual async Task ResolveTurn()
        {
            canUseAbilities = true;

            while (canUseAbilities && canAffordAtLeastOneAbility)
            {
                await ChooseAndResolveAnAbility();
            }

            await EndTurn();
            await Await.Seconds(0.25f);
        }

        /// <summary>
        /// An ability still selected from the last pass is un-readied, then readied again only if
        /// the charge left still covers it. For example, with cost 2 and charge 5, charge 3 remains
        /// after firing, so it is reselected; with charge 3 it is dropped. Returns true only if an
        /// ability fired.
        /// </summary>
        public virtual async Task<bool> ChooseAndResolveAnAbility()
        {
            if (selectedAbility != null)
            {
                var spareAbility = selectedAbility;
                await DeselectAbility();

                if (CanAffordAbility(spareAbility))
                {
                    await SelectAbility(spareAbility);
                }
            }

            canvasGroup.interactable = true;

            EnableAffordableAbilities();

            if (await WaitUntilAbilityIsSelected())
            {
                // A new source for each resolution, so a cancel from DeselectAbility or EndTurn
                // affects only this aim.
                resolveAbilityCTS = new CancellationTokenSource();
                var result = await ResolveSelectedAbility(resolveAbilityCTS.Token);
                resolveAbilityCTS.Dispose();
                resolveAbilityCTS = null;
                return result;
            }

            return false;
        }

        /// <summary>
        /// Returns false when the turn ended, even if an ability is selected at that point.
        /// </summary>
        private async Task<bool> WaitUntilAbilityIsSelected()
        {
            await Await.Until(() => selectedAbility != null || canUseAbilities == false);
            return canUseAbilities;
        }

        /// <summary>
        /// Abilities with no movement type skip aiming and aim with a zero vector. Otherwise a
        /// cancelled aim returns false with no charge spent.
        /// </summary>
        private async Task<bool> ResolveSelectedAbility(CancellationToken token)
        {
            var ability = selectedAbility;
            canvasGroup.interactable = true;
            bool hasSuccessfullyAimedAbility = true;

            if (ability.movementType != AbilityMovementType.None)
            {
                hasSuccessfullyAimedAbility = await AimSelectedAbility(token);
            }
            else
            {
                await avatar.AimProjectiles(Vector2.zero);
            }

            if (hasSuccessfullyAimedAbility)
            {
                DisableAllAbilities();
                await FireSelectedAbility();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs once per frame until cancelled. With a mouse it fires on a left click made while
        /// the pointer gives a valid aim. Otherwise it fires when the slide ends, aiming at each
        /// slide position before that. On cancel it stops aiming and reports false.
        /// </summary>
        private async Task<bool> AimSelectedAbility(CancellationToken token)
        {
            while (token.IsCancellationRequested == false)
            {
                if (DeviceManager.I.hasMouse == true)
                {
                    var shouldFire = await AimProjectilesOfSelectedAbility(Input.mousePosition);

                    if (shouldFire)
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    var slide = VoInput.I.GetSlide();
                    if (slide != null)
                    {
                        if (slide.state == SlideState.End)
                        {
                            return true;
                        }
                        else
                        {
                            await AimProjectilesOfSelectedAbility(slide.curPos);
                        }
                    }

                }

                await Await.NextUpdate();
            }

            await avatar.StopAiming();
            return false;
        }

        private async Task<bool> AimProjectilesOfSelectedAbility(Vector2 screenPoint)
        {

            // Points over a UI canvas or off screen stop aiming, so clicking a button never fires.
            if (VoInput.IsOverlappingCanvas(screenPoint) || !VoInput.IsOnScreen(screenPoint))
            {
                await avatar.StopAiming();
                return false;
            }

            var worldPos = WorldCamera.I.GetWorldPos(screenPoint);
            // Aims along the unit vector from the avatar toward the point's world position.
            var angle = VoHelp2D.GetAngle(worldPos - avatar.transform.position);
            var vector = VoHelp2D.GetVector(angle, 1);

            await avatar.AimProjectiles(vector);

            return true;
        }

        /// <summary>
        /// Charge is paid before the ability starts. selectedAbility is not cleared here, so it
        /// carries into the next pass.
        /// </summary>
        private async Task FireSelectedAbility()
        {
            PayForAbility(selectedAbility);
            await avatar.StartAbility();
            await avatar.ResolveShoot(timeFactor: 1);
            await avatar.EndAbility();
            OnAbilityEnd(selectedAbility);
        }

        protected virtual bool CanAffordAbility(PlayerAbility ability)
        {
            // A cost equal to the current charge is affordable, for example cost 3 with charge 3.
            return (int)ability.chargeCost <= (int)avatar.charge;
        }

        protected virtual void PayForAbility(PlayerAbility ability)
        {
            // Zero-cost abilities never touch charge.
            if ((int)ability.chargeCost > 0)
            {
                avatar.charge.Lose((int)ability.chargeCost);
            }
        }

        /// <summary>
        /// Hook for subclasses; it does nothing here.
        /// </summary>
        protected virtual void OnAbilityEnd(PlayerAbility ability)
        {
        }

        private void OnEnable()
        {
            endTurnButton.onClick.AddListener(OnClickEndTurn);
        }

        private void OnDisable()
        {
            // This drops every listener on the button, not only OnClickEndTurn.
            endTurnButton.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// At most one action is handled per frame, in the order listed. Cancel always applies,
        /// while ability and end-turn keys act only when the matching button is interactable.
        /// </summary>
        private async void Update()
        {
            var player = ReInput.players.GetPlayer(0);

            if (player.GetButtonDown(CancelAbilityAction))
            {
                await DeselectAbility();
            }
            else if (player.GetButtonDown(Ability1Action) && abilityViews[0].button.interactable)
            {
                await TryChoosingAbility(this.abilityViews[0].ability);
            }
            else if (player.GetButtonDown(Ability2Action) && abilityViews[1].button.interactable)
            {
                await TryChoosingAbility(this.abilityViews[1].ability);
            }
            else if (player.GetButtonDown(Ability3Action) && abilityViews[2].button.interactable)
            {
                await TryChoosingAbility(this.abilityViews[2].ability);
            }
            else if (player.GetButtonDown(Ability4Action) && abilityViews[3].button.interactable)
            {
                await TryChoosingAbility(this.abilityViews[3].ability);
            }
            else if (player.GetButtonDown(EndTurnAction) && endTurnButton.interactable)
            {
                await EndTurn();
            }
        }

        private async void OnConsumableClicked(Consumable consumable)
        {
            await TryChoosingAbility(consumable.ability);
        }

        /// <summary>
        /// Clears the selection when the consumable behind it is removed.
        /// </summary>
        private async void OnConsumableRemoved(Consumable consumable)
        {
            if (consumable.ability == selectedAbility)
            {
                await DeselectAbility();
            }
        }

        private async void OnClickAbility(PlayerAbility ability)
        {
            await TryChoosingAbility(ability);
        }

        private async void OnClickEndTurn()
        {
            await EndTurn();
        }

        private async Task TryChoosingAbility(PlayerAbility ability)
        {
            // Choosing the ability that is already selected toggles it off.
            if (ability == selectedAbility)
            {
                await DeselectAbility();
            }
            else
            {
                await SelectAbility(ability);
            }
        }

        private async Task SelectAbility(PlayerAbility ability)
        {
            // Null, already-selected and unaffordable abilities are ignored. GetAbilityView
            // returns null for abilities with no button, so the highlight is skipped for them.
            if (ability != null && ability != selectedAbility && CanAffordAbility(ability))
            {
                GetAbilityView(ability)?.animator.SetBool("StaySelected", true);
                if (selectedAbility != null) await DeselectAbility();
                selectedAbility = ability;
                await avatar.ReadyAbility(ability);
            }
        }

        protected async Task DeselectAbility()
        {
            if (selectedAbility != null)
            {
                var ability = selectedAbility;
                GetAbilityView(ability)?.animator.SetBool("StaySelected", false);

                // Cancelling before clearing makes AimSelectedAbility see the cancel on its next
                // frame and return false.
                resolveAbilityCTS?.Cancel();
                selectedAbility = null;

                await avatar.UnreadyAbility(ability);
            }
        }

        private void EnableAffordableAbilities()
        {
            foreach (var view in abilityViews)
            {
                if (view.ability == null)
                {
                    continue;
                }

                var interactable = CanAffordAbility(view.ability);
                view.SetDark(!interactable);
                view.button.interactable = interactable;
            }
        }

        private void DisableAllAbilities()
        {
            foreach (var view in abilityViews)
            {
                view.SetDark(true);
                view.button.interactable = false;
            }
        }

        private PlayerAbilityView GetAbilityView(PlayerAbility ability)
        {
            if (ability == null)
            {
                return null;
            }

            // SingleOrDefault throws if two views hold the same ability.
            return this.abilityViews.SingleOrDefault(v => v.ability == ability);
        }

        /// <summary>
        /// Can run from the button or key while ResolveTurn waits, and ResolveTurn also calls it
        /// once its loop ends.
        /// </summary>
        protected virtual async Task EndTurn()
        {
            resolveAbilityCTS?.Cancel();
            canUseAbilities = false;
            canvasGroup.interactable = false;
            DisableAllAbilities();
        }

    }
}
