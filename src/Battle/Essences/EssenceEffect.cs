/*
 * Base for effects an essence leaves on a beast part: SetBeastPart parents the effect to the part,
 * moves it to the centre of the part's TileShape and then lets the subclass hook its events, which
 * are unhooked again on destroy.
 */
using UnityEngine;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Records;
using BeastBreaker.Beasts.Tiles;
using BeastBreaker.Shared;

namespace BeastBreaker.Battle.Essences
{    
    public abstract class EssenceEffect : MonoBehaviour
    {
        protected BeastBreakable beastPart;
        

        public void SetBeastPart(BeastBreakable beastBreakable)
        {
            beastPart = beastBreakable;
            transform.SetParent(beastPart.transform, false);
            
            TileShape shape = beastPart.GetComponentInChildren<TileShape>();
            transform.position = shape.GetCenter();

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
