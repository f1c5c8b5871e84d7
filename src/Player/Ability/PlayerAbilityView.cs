/*
 * On-screen slot for one player ability. It shows the ability's icon, colour, name, charge cost,
 * step count and key hint, and it forwards button clicks through onClickAbility. On hover it opens
 * a detail popup. SetAbility binds an ability and subscribes to its charge cost changes, and
 * ClearAbility undoes that. Update polls the step count every frame but redraws the text only when
 * the number changes.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vo;
using BeastBreaker.Resources;

namespace BeastBreaker.Player.Ability
{
    public class PlayerAbilityView : VoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Receives the currently bound ability on click, or null if none is bound.
        /// </summary>
        public Action<PlayerAbility> onClickAbility;

        // COMPONENTS

        [RequireReference]
        public Image icon;
        [RequireReference]
        public Image background;
        [RequireReference]
        public Button button;
        [RequireReference]
        public Animator animator;
        [RequireReference]
        public ResourceView costView;
        [RequireReference]
        public GameObject costContainer;
        [RequireReference]
        public GameObject darkOverlay;
        [RequireReference]
        public TMP_Text textOverlay;
        [RequireReference]
        public TMP_Text stepCountField;
        [RequireReference]
        public PlayerAbilityDetailView popupPrefab;
        [RequireReference]
        public Transform hoverAttachPoint;

        // PROPERTIES

        public PlayerAbility ability { get; private set; }
        public TMP_Text nameField;
        /// <summary>
        /// Unlike the required references, keyHint is not null-checked in SetKeyHint, so it needs
        /// assigning before that call.
        /// </summary>
        public TMP_Text keyHint;

        /// <summary>
        /// Looked up again on every access, using the nearest parent Canvas.
        /// </summary>
        private Canvas canvas => GetComponentInParent<Canvas>();
        /// <summary>
        /// Created on first hover and reused afterwards.
        /// </summary>
        private PlayerAbilityDetailView popup;
        private int showingSteps = 0; // Used to just update when value changes

        // LIFECYCLE

        private void OnEnable()
        {
            // Added here and removed in OnDisable so the button never holds more than one copy of
            // the handler across enable cycles.
            button.onClick.AddListener(this.OnClickButton);
        }
        private void OnDisable()
        {
            button.onClick.RemoveListener(this.OnClickButton);
        }
        private void Update()
        {
            // Nothing to draw before SetAbility or after ClearAbility.
            if (ability == null) return;

            this.UpdateStepField();
        }

        // INIT

        public virtual void SetAbility(PlayerAbility ability)
        {
            this.ability = ability;
            // Balanced by ClearAbility; call it before binding a different ability so the old cost
            // resource drops this handler.
            this.ability.chargeCost.onChangeAmount += this.OnCostChange;
            if (nameField != null)
            {
                nameField.text = this.ability.displayName;
            }

            this.costView.SetResource(this.ability.chargeCost);
            // Forced because showingSteps starts at 0, so an ability with 0 steps would otherwise
            // never get its text drawn.
            this.UpdateStepField(true);
            this.icon.sprite = ability.icon;
            background.color = ability.bgColor;
            this.SetDark(false);
            this.UpdateCost();
        }
        /// <summary>
        /// Needs an ability to be bound, since it dereferences the current ability.
        /// </summary>
        public void ClearAbility()
        {
            this.costView.ClearResource();
            this.ability.chargeCost.onChangeAmount -= this.OnCostChange;
            this.ability = null;
        }

        public void SetKeyHint(int abilityIndex)
        {
            // Slots 0 to 3 map to Q, W, E and R; any other index leaves the hint text as it was.
            switch (abilityIndex)
            {
                case 0:
                    this.keyHint.text = "Q";
                    break;
                case 1:
                    this.keyHint.text = "W";
                    break;
                case 2:
                    this.keyHint.text = "E";
                    break;
                case 3:
                    this.keyHint.text = "R";
                    break;
            }
        }
        public void SetDark(bool flag)
        {
            this.darkOverlay.SetActive(flag);
        }

        private void UpdateStepField(bool forceUpdate = false)
        {
            // The Variable is cast to int only to compare counts; the text uses its display
            // string.
            int newSteps = (int)ability.GetSteps();
            bool changed =
                this.showingSteps != newSteps ||
                forceUpdate;
            if (changed)
            {
                this.stepCountField.SetText(ability.GetSteps().GetDisplayString() + " steps");
                this.showingSteps = newSteps;
            }
        }

        private void OnCostChange(ResourceChangeRecord record)
        {
            this.UpdateCost();
        }
        private void UpdateCost()
        {
            // The cost panel is hidden whenever the charge cost is 0 or lower.
            this.costContainer.SetActive(this.ability.chargeCost.amount > 0);
        }
        private void OnClickButton()
        {
            this.onClickAbility?.Invoke(this.ability);
        }

        // HOVER

        public void OnPointerEnter(PointerEventData pointerData)
        {
            this.SpawnPopup();
        }
        public void OnPointerExit(PointerEventData pointerData)
        {
            this.DestroyPopup();
        }

        /// <summary>
        /// The first hover creates the popup under the canvas and binds it to the current ability;
        /// later hovers only summon it again.
        /// </summary>
        private void SpawnPopup()
        {
            if (ability == null) return;

            if (this.popup == null)
            {
                this.popup = Instantiate(this.popupPrefab);
                this.popup.transform.SetParent(this.canvas.transform);
                // Initial set scale, because we parent it right away
                this.popup.transform.localScale = Vector3.one;
                this.popup.hoverPopup.AttachTo(this.hoverAttachPoint);
                this.popup.SetAbility(ability);
            }
            this.popup.hoverPopup.Summon();
        }
        /// <summary>
        /// Only dismisses the popup; the instance is kept for the next hover.
        /// </summary>
        private void DestroyPopup()
        {
            if (this.popup == null) return;

            this.popup.hoverPopup.Dismiss();
        }
    }
}
