/*
 * Tile modifier that draws a crack over a beast part and, while the part lives, adds bonusDamage
 * to every attack on it with a CRACKED stamp; it removes itself from the part when the part dies.
 */
using System.Threading.Tasks;
using UnityEngine;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Records;

namespace BeastBreaker.Battle.TileModifiers
{
    public class CrackedModifier : TileModifier
    {
        [SerializeField] private int bonusDamage;
        [SerializeField] private MeshGenerator meshGenerator;


        protected override void StartEvents()
        {
            // Grab the outline from the tile
            meshGenerator.outline = beastPart.tile.innerTile.outline;
            meshGenerator.Generate();
            meshGenerator.renderOrder.sortingLayer = beastPart.tile.innerTile.renderOrder.sortingLayer;
            meshGenerator.renderOrder.orderInLayer = beastPart.tile.innerTile.renderOrder.orderInLayer + 1;

            beastPart.entity.onAttacked += OnAttacked;
            beastPart.entity.onDie += OnDied;
        }

        
        protected override void StopEvents()
        {
            if (beastPart == null)
            {
                return;
            }
            
            beastPart.entity.onAttacked -= OnAttacked;
            beastPart.entity.onDie -= OnDied;
        }


        private async Task OnAttacked(AttackRecord record)
        {
            // Apply damage
            record.damage.Gain(bonusDamage);

            // Stamp
            SingletonManager<VoStampManager>.I.Stamp("CRACKED", Color.yellow, transform.position, VisualSettings.I.genericStamp);
        }


        private async Task OnDied(DeathRecord record)
        {
            // Consume
            beastPart.RemoveTileModifier(this);
        }
    }
}
