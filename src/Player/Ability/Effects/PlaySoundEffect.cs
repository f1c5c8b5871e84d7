/*
 * Plays the FMOD event at eventPath as a one-shot when the ability starts, when a projectile
 * impacts and when it deals damage. The handlers contain no await, so each finishes synchronously
 * right after starting the sound.
 */
using System.Threading.Tasks;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Records;
using FMODUnity;
using UnityEngine;
using Vo;

namespace BeastBreaker.Player.Ability.Effects
{
    public class PlaySoundEffect : PlayerAbilityEffect, IProjectileImpact, IDealtDamage, IAbilityStart
    {
        [EventRef] public string eventPath;
    
        private void PlaySound() {
            RuntimeManager.PlayOneShot(eventPath);
        }

        public async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path) {
            PlaySound();
        }

        public async Task OnDealtDamage(Projectile projectile, ImpactRecord impact) {
            PlaySound();
        }
    
        public async Task OnAbilityStart() {
            PlaySound();
        }
    }
}
