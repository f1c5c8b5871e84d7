/*
 * Acid effect attached to one beast part. While attached it shows acid on the part's tile, and
 * each time the beast finishes regrowing parts it damages the part by damage and shows an ACID
 * stamp. When the part dies the effect clears itself from the part.
 */
using BeastBreaker.Battle.Essences;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Records;
using System.Threading.Tasks;
using UnityEngine;

namespace BeastBreaker.Battle.Essences
{    
    public class AcidEssenceEffect : EssenceEffect
    {
        [SerializeField] private int damage;

        
        protected override void StartEvents()
        {
            beastPart.beast.onPostRegrowParts += OnBeastPostRegrow;
            beastPart.entity.onDie += OnPartDie;
            beastPart.GetComponent<BeastBreaker.Beasts.Tiles.Tile>().SetAcidVisible(true);
        }

        
        protected override void StopEvents()
        {
            // OnDestroy calls this even when the part or beast is already gone or SetBeastPart
            // never ran, so nothing is unhooked in that case.
            if (beastPart == null || beastPart.beast == null)
            {
                return;
            }
            
            beastPart.beast.onPostRegrowParts -= OnBeastPostRegrow;
            beastPart.entity.onDie -= OnPartDie;
            beastPart.GetComponent<BeastBreaker.Beasts.Tiles.Tile>().SetAcidVisible(false);
        }


        private async Task OnBeastPostRegrow()
        {
            // Damage the beast part
            beastPart.entity.Damage(damage, null, null, false);
            
            // Stamp
            SingletonManager<VoStampManager>.I.Stamp("ACID", Color.yellow, transform.position, VisualSettings.I.genericStamp);
        }


        private async Task OnPartDie(DeathRecord record)
        {
            beastPart.SetEssenceEffect(null);
        }
    }
}
