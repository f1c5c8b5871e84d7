/*
 * Essence that spawns one area of effect per ability at the first projectile hit, aimed along the
 * projectile's move direction, and damages every entity the area overlaps with the avatar's entity
 * as the source.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityAsync;
using UnityEngine;
using BeastBreaker.Records;
using BeastBreaker.Player.Ability;

namespace BeastBreaker.Battle.Essences
{
    public class ExplosiveEssence : Essence
    {
        [SerializeField] private AreaOfEffect aoePrefab;
        [SerializeField] private int damage;

        private bool didExplode;
        
        public override async Task Apply(Projectile projectile, Entity entity)
        {
            if (didExplode)
            {
                return;
            }
            
            // Set before the await so further hits during the same ability, even while the flash
            // is still running, return early; OnAbilityStart clears it for the next ability.
            didExplode = true;

            // Spawn an AOE at the projectile position
            AreaOfEffect aoe = Instantiate(aoePrefab);
            aoe.transform.position = projectile.transform.position;
            aoe.transform.up = projectile.moveDir;
            aoe.onAddEntities += OnAoeOverlap;
            await aoe.FlashAndDie().ConfigureAwait(this);
        }


        private void OnAoeOverlap(List<Entity> hitEntities)
        {
            // Damage each entity that was overlapped
            foreach (Entity entity in hitEntities)
            {
                entity.Damage(damage, avatar.entity);
            };
        }


        protected override Task OnAbilityStart(PlayerAbility ability)
        {
            didExplode = false;
            return base.OnAbilityStart(ability);
        }
    }
}
