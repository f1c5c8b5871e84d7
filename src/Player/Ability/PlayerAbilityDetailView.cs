/*
 * Displays one ability's name, colour, effect text and impact text, with bracketed variables
 * already resolved by the ability. Hovering a link inside either description opens a nested copy
 * of this view for the linked ability, which is loaded from Addressables by the link id. That
 * popup is placed next to this view on the same side. At most one nested popup exists at a time,
 * and it is destroyed when another link is hovered, when the ability is cleared, or when this view
 * is destroyed.
 */
using BeastBreaker.UI;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vo;

namespace BeastBreaker.Player.Ability
{
    public class PlayerAbilityDetailView : VoBehaviour
    {
        [RequireReference]
        public TMP_Text title;
        [RequireReference] 
        public Image titleBG;
        [Header("Effect")]
        [RequireReference]
        public GameObject effectContainer;
        [RequireReference]
        public HoverText effectDescription;
        [Header("Movement")]
        [RequireReference]
        public GameObject movementContainer;
        [RequireReference]
        public TMP_Text durationText;
        [RequireReference]
        public HoverText impactDescription;
        [Header("Popup")]
        [RequireReference]
        public PlayerAbilityDetailView abilityPopupPrefab;
        [RequireReference]
        public Transform hoverAttachPointRight;
        [RequireReference]
        public Transform hoverAttachPointTop;

        /// <summary>
        /// The nested popup opened from a link, if any; OnPointerEnterLink destroys the previous
        /// one before creating another.
        /// </summary>
        private HoverPopup activePopup;
        /// <summary>
        /// This view's own HoverPopup; its attach direction decides where nested popups are placed.
        /// </summary>
        public HoverPopup hoverPopup { get; private set; }
        public PlayerAbility ability { get; private set; }

        private void Awake()
        {
            hoverPopup = GetComponent<HoverPopup>();
        }

        void OnDestroy()
        {
            ClearAbility();
        }

        /// <summary>
        /// Paired with OnDisable, so a disabled view ignores link hovers.
        /// </summary>
        void OnEnable()
        {
            effectDescription.onPointerEnterLink += OnPointerEnterLink;
            effectDescription.onPointerExitLink += OnPointerExitLink;
            impactDescription.onPointerEnterLink += OnPointerEnterLink;
            impactDescription.onPointerExitLink += OnPointerExitLink;
        }

        void OnDisable()
        {
            effectDescription.onPointerEnterLink -= OnPointerEnterLink;
            effectDescription.onPointerExitLink -= OnPointerExitLink;
            impactDescription.onPointerEnterLink -= OnPointerEnterLink;
            impactDescription.onPointerExitLink -= OnPointerExitLink;
        }

        /// <summary>
        /// Empty text hides its section. Impact text appears only inside the movement section, and
        /// that whole section is hidden for abilities whose movement type is None.
        /// </summary>
        public void SetAbility(PlayerAbility ability)
        {
            this.ability = ability;

            title.text = ability.displayName;
            titleBG.color = ability.bgColor;

            if (!string.IsNullOrEmpty(ability.effectDescription))
            {
                effectContainer.SetActive(true);
                effectDescription.SetText(ability.GetDisplayString(ability.effectDescription));
            }
            else
            {
                effectContainer.SetActive(false);
            }

            if (ability.movementType != AbilityMovementType.None)
            {
                movementContainer.SetActive(true);
                if (!string.IsNullOrEmpty(ability.impactDescription))
                {
                    impactDescription.gameObject.SetActive(true);
                    impactDescription.SetText(ability.GetDisplayString(ability.impactDescription));
                }
                else
                {
                    impactDescription.gameObject.SetActive(false);
                }
            }
            else
            {
                movementContainer.SetActive(false);
            }
        }

        /// <summary>
        /// Also dismisses this view's own hover popup whenever a nested popup was open.
        /// </summary>
        public void ClearAbility()
        {
            ability = null;
            if (activePopup != null)
            {
                Destroy(activePopup.gameObject);
                hoverPopup.Dismiss();
            }
        }

        private void OnPointerEnterLink(string linkId)
        {
            if (activePopup != null)
            {
                Destroy(activePopup.gameObject);
                activePopup = null;
            }

            // Link ids that mention player abilities are used directly as Addressables keys;
            // WaitForCompletion blocks until the asset has loaded.
            if (linkId.Contains("PlayerAbilities"))
            {
                var popup = Instantiate(abilityPopupPrefab);
                popup.SetAbility(Addressables.LoadAssetAsync<PlayerAbility>(linkId).WaitForCompletion());
                activePopup = popup.hoverPopup;
            }
            else
            {
                // Link types that are not recognised only log a warning, so no popup is shown for
                // them.
                Debug.LogWarning($"Hovered over link with unknown data type: {linkId}");
            }

            if (activePopup != null)
            {
                // The popup is parented to this view's parent with its scale reset and given the
                // same attach direction. It attaches to the right point for side attachment and to
                // the top point otherwise.
                activePopup.transform.SetParent(transform.parent);
                activePopup.transform.localScale = Vector3.one;
                activePopup.attachDirection = hoverPopup.attachDirection;
                activePopup.AttachTo(hoverPopup.attachDirection == HoverPopup.AttachDirection.SideAttach ? hoverAttachPointRight : hoverAttachPointTop);
                activePopup.Summon();
            }
        }

        private void OnPointerExitLink()
        {

        }
    }
}
