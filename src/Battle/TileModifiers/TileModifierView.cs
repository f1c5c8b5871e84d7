/*
 * Indicator for one tile modifier type, with a tooltip shown while the pointer is over it.
 */
using System;
using UnityEngine;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Records;
using UnityEngine.EventSystems;

namespace BeastBreaker.Battle.TileModifiers
{
    public class TileModifierView : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private TileModifier tileModifierPrefab;
        [SerializeField] private GameObject tooltip;


        public bool IsModifierType(Type type)
        {
            // Compares the prefab's concrete type for equality rather than testing assignability.
            return tileModifierPrefab.GetType() == type;
        }


        public void Show()
        {
            gameObject.SetActive(true);
        }
        
        
        public void Hide()
        {
            gameObject.SetActive(false);
            // The tooltip is closed on hide too, so it is not already open when the indicator next
            // appears.
            tooltip.gameObject.SetActive(false);
        }
        

        public void OnPointerEnter(PointerEventData eventData)
        {
            tooltip.gameObject.SetActive(true);
        }


        public void OnPointerExit(PointerEventData eventData)
        {
            tooltip.gameObject.SetActive(false);
        }
    }
}
