using BeastBreaker.Beasts.Tiles;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityAsync;
using UnityEngine;

namespace BeastBreaker.Player.Ability.Effects
{
    public class DamageAdjacentTilesEffect : PlayerAbilityEffect, IProjectileImpact
    {
        public enum DamageType
        {
            Fixed,
            HammerCombo
        }

        public DamageType damageType;
        public int baseDamage = 1;
        public float pauseBetweenHits = 0.1f;

        /// <summary>
        /// Tiles struck by the impact and the tiles next to them each take the same damage, one
        /// tile at a time.
        /// </summary>
        async Task Damage(Projectile projectile, ImpactRecord impact)
        {
            // Read once, before any await, so every tile takes the same amount even if combo or
            // strength change during the pauses.
            var damage = (int)GetVariable("damage");

            var adjacencyMatrix = FightManager.I.beast.GetComponent<TileAdjacencyMatrix>();

            var impactedTiles = new List<Tile>();

            foreach (var impactedEntity in impact.hitEntities)
            {
                var tile = impactedEntity.GetComponent<Tile>();

                if(tile != null)
                {
                    impactedTiles.Add(tile);
                }
            }

            // With no tile struck, nothing is damaged and the adjacency matrix is not used.
            if(impactedTiles.Count > 0)
            {
                // The set keeps each tile once, so a tile next to two struck tiles, or struck and
                // also adjacent, is damaged only once.
                var tiles = new HashSet<Tile>();

                foreach (var tileHit in impactedTiles)
                {
                    tiles.Add(tileHit);

                    foreach (var tile in adjacencyMatrix.GetAdjacentTiles(tileHit))
                    {
                        tiles.Add(tile);
                    }
                }

                foreach (var tile in tiles)
                {
                    var entity = tile.GetComponent<Entity>();

                    if (entity != null && entity.isAlive)
                    {
                        await DealDamage(damage, projectile, impact, entity);

                        // The pause follows only tiles that took a hit, so empty or dead tiles add
                        // no delay.
                        await Await.Seconds(pauseBetweenHits).ConfigureAwait(this);
                    }
                }
            }
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await Damage(projectile, impact);
        }

        public override Variable GetVariable(string variableName)
        {
            // Fixed uses baseDamage alone; HammerCombo adds the combo cut to an int, e.g. combo 2
            // and baseDamage 1 give 3, and strength 2 makes the "damage" value 5.
            var amount = damageType == DamageType.Fixed ? baseDamage : (int)ability.As<HammerAbility>().combo + baseDamage;

            if (variableName == "damage")
            {
                return new(amount + ability.targetAvatar.strength.value, baseDamage);
            }
            else
            {
                return base.GetVariable(variableName);
            }
        }
    }
}
