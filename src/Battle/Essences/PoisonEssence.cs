/*
 * Essence that puts a poison effect on a beast part hit by a projectile, but only when that part's
 * entity is already dead and the part has no essence effect yet.
 */
using System.Threading.Tasks;
using UnityEngine;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Records;

namespace BeastBreaker.Battle.Essences
{    
    public class PoisonEssence : Essence
    {
        [SerializeField] private PoisonEssenceEffect effectPrefab;
        
        public override async Task Apply(Projectile projectile, Entity entity)
        {
            // Get the data
            BeastBreakable beastPart = entity.GetComponent<BeastBreakable>();

            // The alive test is the reverse of acid's: a living part is skipped.
            if (beastPart == null || beastPart.essenceEffect != null || beastPart.entity.isAlive == true)
            {
                return;
            }

            // Create the effect then set it on the part
            PoisonEssenceEffect essenceEffect = Instantiate(effectPrefab);
            beastPart.SetEssenceEffect(essenceEffect);
        }
    }
}
