/*
 * Base for modifiers placed on a beast part: SetBeastPart parents it to the part at the part's
 * position, then the subclass hooks its events. OnDestroy unhooks them, so StopEvents must cope
 * with no part set.
 */
using UnityEngine;

namespace BeastBreaker.Battle.TileModifiers
{    
    public abstract class TileModifier : MonoBehaviour
    {
        protected Beasts.Parts.BeastBreakable beastPart;
        
        
        public void SetBeastPart(Beasts.Parts.BeastBreakable beastBreakable)
        {
            beastPart = beastBreakable;
            transform.SetParent(beastPart.transform, false);
            transform.position = beastBreakable.transform.position;

            StartEvents();
        }


        protected abstract void StartEvents();


        protected abstract void StopEvents();


        private void OnDestroy()
        {
            StopEvents();
        }
    }
}
