/*
 * Dagger ability that keeps its own count resource, built from baseCount. Every projectile it sets
 * up gets a link back to this ability through the projectile's DaggerPickup.
 */
using BeastBreaker.Resources;
using BeastBreaker.Pickups;
using UnityEngine;

namespace BeastBreaker.Player.Ability
{
    public class DaggerAbility : PlayerAbility
    {
        [Header("Dagger")] public int baseCount = 0;
        public bool hasCount => baseCount > 0;
        public Resource count { get; set; }
        public bool usesAllCount = false;

        // METHODS

        public override void Initialize(GameObject targetObject)
        {
            base.Initialize(targetObject);

            // Rebuilt on every Initialize, starting at baseCount with no maximum; count is null
            // until this runs, so GetWeaponResourceCount and views need Initialize first.
            this.count = new Resource(this.baseCount, Resource.NoMax, false);
        }

        // OVERRIDES

        protected override int GetWeaponResourceCount()
        {
            return (int)this.count;
        }

        protected override void PerformProjectileExtraSetup(Projectile projectile)
        {
            DaggerPickup daggerPickup = projectile.GetComponent<DaggerPickup>();
            // Gives the pickup on the thrown projectile a reference back to the ability that threw
            // it.
            daggerPickup.ability = this;
        }
    }
}
