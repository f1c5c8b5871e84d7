/*
 * UI chip for one damage zone value. SetValue copies the definition's icon, pattern, colour and
 * tiling into the images and binds the magnitude counter to the value's resource. The first hover
 * builds a detail popup under the parent canvas and then summons it; leaving dismisses it but
 * keeps it for reuse. Because the popup sits under the canvas rather than under this object,
 * OnDestroy destroys it explicitly after unbinding the counter.
 */
using BeastBreaker.UI;
using Vo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BeastBreaker.DamageZones
{
    public class DamageZoneValueView : VoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [RequireReference] public Image icon;
        [RequireReference] public Image background;
        [RequireReference] public Resources.ResourceView magnitudeView;

        [Header("Popup")]
        [RequireReference] public DamageZoneDetailView popupPrefab;
        [RequireReference] public Transform hoverAttachPoint;
        public HoverPopup.AttachDirection hoverAttachDirection;

        public DamageZoneValue value { get; private set; }

        /// <summary>
        /// Created on the first hover and kept until this view is destroyed; null before that.
        /// </summary>
        DamageZoneDetailView popup;

        /// <summary>
        /// Looked up again on every access.
        /// </summary>
        Canvas canvas => GetComponentInParent<Canvas>();
        
        void Awake()
        {
        }

        void OnDestroy()
        {
            ClearValue();
            if (popup != null)
            {
                Destroy(popup.gameObject);
            }
        }

        public void SetValue(DamageZoneValue value)
        {
            if (this.value != null)
            {
                // Unbinds the counter from the previous resource before binding the new one.
                ClearValue();
            }
            
            this.value = value;

            icon.sprite = value.def.icon;
            magnitudeView.SetResource(value.magnitude);
            
            background.pixelsPerUnitMultiplier = value.def.uiTiling;
            background.color = value.def.color.Alpha(0.75f);
            background.sprite = value.def.pattern;
            magnitudeView.gameObject.SetActive(value.def.hasMagnitude);

            name = value.def.name;

            // An open popup is refreshed so it never shows the old value.
            if (popup != null)
            {
                popup.SetValue(value);
            }
        }

        public void ClearValue()
        {
            // value is not set to null here; only the counter is unbound.
            if (value == null)
            {
                return;
            }
            
            magnitudeView.ClearResource();
        }

        public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData pointerData)
        {
            SpawnPopup();
        }
        
        public void OnPointerExit(UnityEngine.EventSystems.PointerEventData pointerData)
        {
            DestroyPopup();
        }

        void SpawnPopup()
        {
            // Hovering before any value is set shows nothing.
            if (value == null) 
                return;
            
            if (popup == null)
            {
                popup = Instantiate(popupPrefab);
                popup.transform.SetParent(canvas.transform);
                // Reset to unit scale after reparenting to the canvas.
                popup.transform.localScale = Vector3.one;
                popup.hoverPopup.attachDirection = hoverAttachDirection;
                popup.hoverPopup.AttachTo(hoverAttachPoint);
            
                popup.SetValue(value);
            }
            
            popup.hoverPopup.Summon();
        }
        
        void DestroyPopup()
        {
            if (popup == null)
                return;
            
            popup.hoverPopup.Dismiss();
        }
    }
}
