// The example host (it plays the part of a damage zone system): `zone <effect>
// <magnitude>` lays a zone with that effect over the beast's current attack, shows its value in the zones view, and
// calls the zone definition's hooks as a zone system would: the attack's trigger, then each entity that the zone
// holds entering it, stopping in it and leaving it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BeastBreaker.Beasts;
using BeastBreaker.DamageZones;
using BeastBreaker.Resources;
using UnityEngine;

namespace BeastBreaker.Example.Host
{
    public static class DamageZoneCommand
    {
        // Each effect's zone asset: its description, as a designer would write it.
        private static readonly Dictionary<string, string> descriptions = new Dictionary<string, string>
        {
            ["BeastAttack"] = "The beast's attack deals [magnitude] damage here.",
            ["Acid"] = "Stopping here deals [magnitude] damage.",
            ["Sticky"] = "Stopping here costs [magnitude] actions.",
        };

        public static bool Run(TextWriter output, BattleSceneObjects scene, string argument)
        {
            string[] parts = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int magnitude = 0;
            string effect = parts.Length == 2 && int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out magnitude) ? descriptions.Keys.FirstOrDefault(key => key.Equals(parts[0], StringComparison.OrdinalIgnoreCase)) : null;
            if (effect == null)
            {
                output.WriteLine($"  zone needs an effect and a magnitude: zone <{string.Join("|", descriptions.Keys)}> <n>");
                return false;
            }

            Beast beast = scene?.fightManager?.beast;
            if (beast == null)
            {
                output.WriteLine("  there is no beast whose attack the zone can lie over");
                return false;
            }

            BeastAttack attack = beast.GetAllAttacks().FirstOrDefault(candidate => candidate.isActive) ?? beast.GetAllAttacks().First();
            var definition = ScriptableObject.CreateInstance<DamageZoneDefinition>();
            definition.name = effect + "Zone";
            definition.displayName = effect + " Zone";
            definition.description = descriptions[effect];
            definition.effects.Add((DamageZoneEffect)ScriptableObject.CreateInstance(
                typeof(DamageZoneEffect).Assembly.GetType($"BeastBreaker.DamageZones.{effect}Effect")));
            var value = new DamageZoneValue { def = definition, magnitude = new Resource(magnitude), startingMagnitude = magnitude };
            scene.damageZones.viewPool.Spawn<DamageZoneValueView>().SetValue(value);
            output.WriteLine($"  ({definition.name} {magnitude} over the attack '{attack.name}')");

            attack.EvaluateAllOverlappingEntities();
            definition.OnTriggerAttack(attack, value);
            foreach (Entity entity in definition.GetAllPossibleEntities().Where(attack.overlappingEntities.Contains))
            {
                output.WriteLine($"  ({entity.name} enters the zone, stops in it and leaves it)");
                definition.OnEntityEnter(entity, attack, value);
                definition.OnEntityStopMove(entity, attack, value);
                definition.OnEntityExit(entity, attack, value);
            }

            return true;
        }
    }
}
