/*
 * Defines damage-zone effects as ScriptableObject assets with five async hooks: one when the
 * attack triggers, and four for an entity entering, leaving, starting to move or stopping in the
 * zone. Each hook receives the attack and the zone's value. Every base hook does nothing, so a
 * subclass overrides only the events it reacts to.
 */
using System.Threading.Tasks;
using UnityEngine;
using Vo;
using BeastBreaker.Beasts;

namespace BeastBreaker.DamageZones
{
    public abstract class DamageZoneEffect : ScriptableObject
    {
        public virtual async Task OnTriggerAttack(BeastAttack attack, DamageZoneValue zoneValue)
        {}

        public virtual async Task OnEntityEnter(Entity entity, BeastAttack attack, DamageZoneValue zoneValue)
        {}

        public virtual async Task OnEntityExit(Entity entity, BeastAttack attack, DamageZoneValue zoneValue)
        {}

        public virtual async Task OnEntityStartMove(Entity entity, BeastAttack attack, DamageZoneValue zoneValue)
        {}

        public virtual async Task OnEntityStopMove(Entity entity, BeastAttack attack, DamageZoneValue zoneValue)
        {}
    }

    public class StickyEffect : DamageZoneEffect
    {
        public override async Task OnEntityStopMove(Entity entity, BeastAttack attack, DamageZoneValue zoneValue)
        {
            // The zone magnitude is cast to int, which truncates, so a magnitude of 2.7 removes 2
            // actions.
            entity.avatar.actions.Lose((int)zoneValue.magnitude);
        }
    }
}
