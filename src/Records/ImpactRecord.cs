/*
 * Captures one projectile impact: where it happened, the directions before and after, the surface
 * normal, and which entities were hit. The constructor fixes the geometry and flags, and AddEntity
 * and didHitArena fill in the hits afterwards. Derived properties then query the collected hits
 * and convert the vectors to angles.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vo;

namespace BeastBreaker.Records
{
    public class ImpactRecord
    {
        public Projectile projectile;
        public int index;
        public int bounceIndex;
        public int numObjectsHit;

        public ImpactRecord(Projectile projectile, Vector2 pos, Vector2 preImpactDir, Vector2 postImpactDir,
            Vector2 normalDir, int numObjectsHit, bool isPierce, bool isGrind)
        {
            this.projectile = projectile;
            this.pos = pos;
            this.preImpactDir = preImpactDir;
            this.postImpactDir = postImpactDir;
            this.normalDir = normalDir;
            // A grind never counts as a bounce. Otherwise any change of direction does, judged
            // with Unity's tolerant vector equality, so a pierce that keeps its heading gives
            // false.
            this.isBounce = !isGrind && preImpactDir != postImpactDir;
            this.numObjectsHit = numObjectsHit;
            this.isPierce = isPierce;
            this.isGrind = isGrind;
            hitEntities = new List<Entity>();
        }

        public Vector2 pos { get; private set; }

        public Vector2 preImpactDir { get; private set; }

        public Vector2 postImpactDir { get; private set; }

        public Vector2 normalDir { get; private set; }
        
        public bool isBounce { get; private set; }
        public bool isPierce { get; private set; }
        public bool isGrind { get; private set; }
        public List<Entity> hitEntities { get; private set; }
        public bool didHitArena { get; set; }

        public bool didHitBeast => hitEntities.Any(e => e.isBeastComponent);
        /// <summary>
        /// True if any hit entity is breakable, a core or a scale; an impact with no hits gives
        /// false.
        /// </summary>
        public bool canDoDamage => hitEntities.Any(e => e.isBeastBreakable || e.isBeastCore || e.isBeastScale);

        public float normalAngle => normalDir.GetAngle();
        public float preImpactAngle => preImpactDir.GetAngle();
        public float postImpactAngle => postImpactDir.GetAngle();

        public void AddEntity(Entity entity)
        {
            // Null entities are skipped, so hitEntities holds only real hits.
            if (entity == null)
            {
                return;
            }
            hitEntities.Add(entity);
        }

        public override string ToString()
        {
            if (hitEntities.Count == 0)
            {
                return $"({projectile.name} -> No hits)";
            }
        
            // Only the first hit is named, even when several entities were hit.
            return $"({projectile.name} -> hit {hitEntities[0].name})";
        }
    }
}
