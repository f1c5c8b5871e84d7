/*
 * Poison effect on a beast part: while attached it shows poison on the tile and, after flashing
 * the poison for half a second, answers every regrow attempt for the part with false.
 */
using System.Threading.Tasks;
using UnityEngine;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Records;
using BeastBreaker.Shared;
using BeastBreaker.Beasts.Tiles;
using System;

namespace BeastBreaker.Battle.Essences
{    
    public class PoisonEssenceEffect : EssenceEffect
    {
        [SerializeField] private int turnDuration = 1;

        private int turnCounter;
        private Tile tile;

        
        protected override void StartEvents()
        {
            beastPart.onTryRegrow += OnPartTryRegrow;
            tile = beastPart.GetComponent<Tile>();
            tile.SetPoisonVisible(true);
        }

        
        protected override void StopEvents()
        {
            if (beastPart == null)
            {
                return;
            }

            beastPart.onTryRegrow -= OnPartTryRegrow;
            tile.SetPoisonVisible(false);
        }
        

        private async Task<bool> OnPartTryRegrow()
        {
            await tile.FlashPoison(0.5f);

            if (beastPart is not BeastCore)
            {
                // Only non-core parts count, so with the default turnDuration of 1 the effect
                // never leaves a core this way. Example: turnDuration 2 on a scale is removed on
                // the second attempt.
                turnCounter++;
            }

            if (turnCounter >= turnDuration)
            {
                beastPart.SetEssenceEffect(null);
            }
            
            return false;
        }
    }
}
