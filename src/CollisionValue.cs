using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeastBreaker
{
    // Regarding collision, we need a way to keep track of all active collision modifiers
    // and the order they were applied. To do this, we implement a priority system where
    // all collision modifiers have a priority value and each layer only has to follow
    // the rules of the highest priority code that refers to it.

    // So for example, say Barrier has root-level collision, so it is at priority 0,
    // the current speed is 2, so it is at priority 2, and we're currently doing a
    // Geyser attack, so it is at priority 3. The Barrier layer will be collidable during
    // the attack, since the collision winner is Geyser (+) with priority (3)

    // Pairs a typical bool on/off value with a priority integer, starting at zero

    public class CollisionValue
    {
        /// <summary>
        /// Order matters: on equal priority the first-added modifier decides a layer.
        /// </summary>
        private List<CollisionModifier> modifiers = new List<CollisionModifier>();
        public LayerMask layerMask { get; private set; }

        public void AddModifier(CollisionModifier mod)
        {
            modifiers.Add(mod);
            RecalculateLayerMask();
        }

        public void RemoveModifier(CollisionModifier mod)
        {
            // Removes only the first matching reference; a modifier added twice stays once.
            modifiers.Remove(mod);
            RecalculateLayerMask();
        }

        class LayerMath
        {
            public bool enabled = false;
            /// <summary>
            /// Starts below every int, so any modifier, even one with a negative priority, claims
            /// an unseen layer.
            /// </summary>
            public int priority = int.MinValue;
        }

        private void RecalculateLayerMask()
        {
            Dictionary<GameLayer, LayerMath> final = new Dictionary<GameLayer, LayerMath>();

            foreach (var mod in modifiers)
            {
                bool add = mod.type == CollisionModifier.Type.Add;

                foreach (GameLayer layer in mod.layers)
                {
                    if (!final.ContainsKey(layer))
                    {
                        final[layer] = new LayerMath();
                    }

                    // Strictly greater: with priority 2 Add added before priority 2 Remove, the
                    // layer stays enabled.
                    if (mod.priority > final[layer].priority)
                    {
                        final[layer].enabled = add;
                        final[layer].priority = mod.priority;
                    }
                }
            }

            List<string> layerNames = new List<string>();
            foreach (var item in final)
            {
                if (item.Value.enabled)
                {
                    // The GameLayer value is used as a Unity layer index; only enabled layers
                    // reach the mask.
                    layerNames.Add(LayerMask.LayerToName((int)item.Key));
                }
            }

            // With no modifiers, or none enabled, this gives an empty mask.
            layerMask = LayerMask.GetMask(layerNames.ToArray());
        }
    }
}
