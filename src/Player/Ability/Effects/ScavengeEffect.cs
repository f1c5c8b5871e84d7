/*
 * On each projectile impact, drops copies of lootPrefab around the impact point through
 * PickupDropper.
 */
using System.Threading.Tasks;
using BeastBreaker.Pickups;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using UnityEngine;
using Vo;

namespace BeastBreaker.Player.Ability.Effects
{
    public class ScavengeEffect : PlayerAbilityEffect, IProjectileImpact
    {
        public GameObject lootPrefab;
        
        /// <summary>
        /// These ranges are passed unchanged to PickupDropper; the defaults are one pickup, an
        /// angle range of 0 to 360 and a scatter distance of 100 to 200.
        /// </summary>
        public IntRange amount = new IntRange(1,1);
        public FloatRange angleRandomize = new FloatRange(0,360);
        public FloatRange scatterDistance = new FloatRange(100,200);

        private async Task SpawnLoot(Vector2 position)
        {
            PickupDropper.SpawnPickups(lootPrefab, position, amount, angleRandomize, scatterDistance);
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            await SpawnLoot(impact.pos);
        }
    }
}
