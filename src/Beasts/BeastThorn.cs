/*
 * Hurts whatever hits a beast thorn. Each impact reported by this object's entity deals the parent
 * beast's thorn damage to the impacting projectile's entity, naming this thorn as the damage
 * dealer.
 */
using System.Threading.Tasks;
using BeastBreaker.Records;
using UnityAsync;
using UnityEngine;

namespace BeastBreaker.Beasts
{
    /// <summary>
    /// Beast thorns damage any entity that touches them.
    /// </summary>
    public class BeastThorn : MonoBehaviour, IDamageDealer
    {
        private Entity entity;
        private Beast beast;

        public string damageDealerName => "BeastThorn";

        void Awake()
        {
            // Both lookups happen once in Awake, so OnEnable can subscribe to the entity found
            // here.
            entity = GetComponent<Entity>();
            beast = GetComponentInParent<Beast>();
        }

        void OnEnable()
        {
            entity.onImpacted += OnImpacted;
        }

        void OnDisable()
        {
            entity.onImpacted -= OnImpacted;
        }

        async Task OnImpacted(ImpactRecord impact)
        {
            await impact.projectile.entity.Damage(beast.thornDamage, this);
        }
    }
}
