/*
 * Attaches a copy of a tile modifier prefab to beast breakable parts reached by a projectile,
 * whether through direct impact, dealt damage, AOE overlap or AOE spawn. Each hook forwards its
 * entity list to Apply.
 */
using System.Threading.Tasks;
using BeastBreaker.Battle;
using UnityEngine;
using System.Collections.Generic;
using BeastBreaker.Battle.TileModifiers;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;

namespace BeastBreaker.Player.Ability.Effects
{
    public class ApplyTileModifierEffect : PlayerAbilityEffect, IProjectileImpact, IDealtDamage, IProjectileAoeOverlap, IProjectileAoeSpawn
    {
        [SerializeField] private TileModifier tileModifierPrefab;

        private async Task Apply(List<Entity> entities)
        {
            foreach (Entity entity in entities)
            {
                BeastBreakable breakable = entity.GetComponent<BeastBreakable>();
                // Skips entities without a BeastBreakable, dead entities, and parts that already
                // report this prefab, so repeated hits never add a second copy.
                if (breakable == null || !entity.isAlive || breakable.HasTileModifier(this.tileModifierPrefab)) continue;

                // Created as a child of the hit entity in the entity's local space, so the
                // modifier moves with that part.
                TileModifier newModifier = Instantiate(this.tileModifierPrefab, entity.transform, false);
                // Registering it here is what lets HasTileModifier see it on later hits.
                breakable.AddTileModifier(newModifier);
            }
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await this.Apply(impact.hitEntities);
        }
        public async Task OnProjectileAoeOverlap(Projectile projectile, List<Entity> hitEntities)
        {
            await this.Apply(hitEntities);
        }
        public async Task OnDealtDamage(Projectile projectile, ImpactRecord impact)
        {
            await this.Apply(impact.hitEntities);
        }
        public async Task OnProjectileAoeSpawn(Projectile projectile, AreaOfEffect aoe)
        {
            await this.Apply(aoe.entities);
        }
    }
}
