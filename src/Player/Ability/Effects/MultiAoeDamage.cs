/*
 * Repeats the projectile's area flash several times once it finishes moving, waiting
 * delayBetweenHits before each flash and once more at the end. The count is either fixed by
 * repeatCount or read from the hammer ability's combo.
 */
using System.Threading.Tasks;
using BeastBreaker.Player.Ability.Events;
using UnityEngine;
using UnityAsync;
using Vo;

namespace BeastBreaker.Player.Ability.Effects
{
    public class MultiAoeDamage : PlayerAbilityEffect, IProjectileEndMove
    {
        public enum RepeatMode
        {
            Fixed,
            HammerCombo
        }

        public RepeatMode repeatMode;
        
        [ShowIfEnum("repeatMode", new[] { "Fixed" })]
        public int repeatCount;
        public float delayBetweenHits = 0.075f;

        public async Task OnProjectileEndMove(Projectile projectile, MovePath path)
        {
            int repeatTimes = 0;

            if (repeatMode == RepeatMode.Fixed)
            {
                repeatTimes = repeatCount;
            }
            else if (repeatMode == RepeatMode.HammerCombo)
            {
                // The combo value is read through the ability as a HammerAbility and cast to int.
                repeatTimes = (int)ability.As<HammerAbility>().combo;
            }

            for (int i = 0; i < repeatTimes; i++)
            {
                await Await.Seconds(delayBetweenHits).ConfigureAwait(this);
                
                projectile.FlashAoe(projectile.transform.position, projectile.moveDir);
            }
            
            // Example: 3 repeats at 0.075 seconds wait four times, so the handler finishes about
            // 0.3 seconds after it started; with zero repeats it still waits once.
            await Await.Seconds(delayBetweenHits).ConfigureAwait(this);
        }
    }
}
