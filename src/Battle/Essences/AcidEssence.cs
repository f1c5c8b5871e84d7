/*
 * Essence that puts an acid effect on a beast scale hit by a projectile, reading the hit entity's
 * BeastScale as a BeastBreakable.
 */
using System.Threading.Tasks;
using UnityEngine;
using BeastBreaker.Records;
using BeastBreaker.Beasts.Parts;

namespace BeastBreaker.Battle.Essences
{    
    public class AcidEssence : Essence
    {
        [SerializeField] private AcidEssenceEffect effectPrefab;

        public override async Task Apply(Projectile projectile, Entity entity)
        {
            // Get the data
            BeastBreakable beastPart = entity.GetComponent<BeastScale>();

            // Hits on other parts, on a part already carrying an essence effect, or on a dead
            // entity add nothing, so acid never stacks on a part.
            if (beastPart == null || beastPart.essenceEffect != null || entity.isAlive == false)
            {
                return;
            }

            // Create the effect then set it on the part
            AcidEssenceEffect essenceEffect = Instantiate(effectPrefab);
            beastPart.SetEssenceEffect(essenceEffect);
        }
    }
}
