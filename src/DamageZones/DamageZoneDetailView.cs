/*
 * Popup panel that shows one damage zone value's name, icon and description, with the magnitude
 * placeholder filled in. The HoverPopup on the same object places it and shows it.
 */
using BeastBreaker.UI;
using TMPro;
using Vo;
using UnityEngine;
using UnityEngine.UI;

namespace BeastBreaker.DamageZones
{
    public class DamageZoneDetailView : VoBehaviour
    {
        [RequireReference] public TMP_Text title;
        [RequireReference] public Image icon;
        [RequireReference] public HoverText description;

        public HoverPopup hoverPopup { get; private set; }
        
        public DamageZoneValue value { get; private set; }

        void Awake()
        {
            hoverPopup = GetComponent<HoverPopup>();
        }

        public void SetValue(DamageZoneValue value)
        {
            this.value = value;
            
            title.text = value.def.displayName;
            icon.sprite = value.def.icon;
            description.SetText(value.GetDescriptionString());
        }

        /// <summary>
        /// Only forgets the value; the title, icon and text already shown stay in place.
        /// </summary>
        public void ClearValue()
        {
            value = null;
        }
    }
}
