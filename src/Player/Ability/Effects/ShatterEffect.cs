/*
 * On projectile impact, spreads a damage budget outward from the first hit tile across the beast's
 * tile adjacency, one layer at a time in breadth-first order. Each living tile takes as much of
 * the budget as its health absorbs, with a pause after each hit, until the budget runs out or no
 * reachable tiles remain. With onlyScales set, the starting tile and every tile reached must be
 * beast scales. GetVariable exposes maxDamage by name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Beasts.Tiles;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Player.StatusEffects;
using BeastBreaker.Records;
using UnityAsync;
using UnityEngine;
using Vo;

namespace BeastBreaker.Player.Ability.Effects
{
    public class ShatterEffect : PlayerAbilityEffect, IProjectileImpact
    {
        public int maxDamage = 5;
        public float pauseBetweenHits = 0.1f;
        
        [Tooltip("If you want this to affect other tiles like cores, turn this off")]
        public bool onlyScales = true;

        private async Task Damage(Projectile projectile, ImpactRecord impact)
        {
            // queue holds the layer being damaged, next the layer after it, and seen every tile
            // already queued, so no tile is hit twice.
            var queue = new Queue<Tile>();
            var next = new Queue<Tile>();
            var seen = new HashSet<Tile>();

            // Only the first hit entity is considered; if it has no Tile component nothing is
            // dealt, even when later entities have one.
            var tile = impact.hitEntities.Select(x => x.GetComponent<Tile>()).FirstOrDefault();
            
            if (tile != null && (!onlyScales || tile.GetComponent<BeastScale>() != null))
            {
                next.Enqueue(tile);
                seen.Add(tile);
                
                var adjacency = VoSingleton<FightManager>.I.beast.GetComponent<TileAdjacencyMatrix>();
                var damage = maxDamage;
                
                while (damage > 0 && next.Count > 0)
                {
                    (queue, next) = (next, queue);
                    next = new Queue<Tile>();

                    while (queue.Count > 0)
                    {
                        var curTile = queue.Dequeue();
                        var entity = curTile.GetComponent<Entity>();
                        
                        // Dead or entity-less tiles are skipped before their neighbours are read,
                        // so the spread does not pass through them.
                        if (entity == null || !entity.isAlive)
                            continue;

                        var adjacent = adjacency.GetAdjacentTiles(curTile);
                        // Health is truncated to int and caps the hit: with maxDamage 5, a first
                        // tile of health 2 takes 2, then a neighbour of health 4 takes the
                        // remaining 3 and the spread stops.
                        var dealt = Mathf.Min((int)entity.health, damage);
                        
                        Debug.Log($"dealing {dealt} damage");
                        await DealDamage(dealt, projectile, impact, entity);
                        await Await.Seconds(pauseBetweenHits).ConfigureAwait(this);
                        
                        damage -= dealt;
                        
                        if (damage <= 0)
                            break;
                        
                        foreach (var adjTile in adjacent)
                        {
                            if (!seen.Contains(adjTile))
                            {
                                if (onlyScales && adjTile.GetComponent<BeastScale>() == null)
                                    continue;
                                
                                next.Enqueue(adjTile);
                                seen.Add(adjTile);
                            }
                        }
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
            if (variableName == "maxDamage") {
                return new Variable(maxDamage, maxDamage);
            }
            
            return base.GetVariable(variableName);
        }
    }
}
