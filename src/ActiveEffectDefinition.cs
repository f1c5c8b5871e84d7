/*
 * Empty base asset type that active effect definitions derive from.
 */
using UnityEngine;

namespace BeastBreaker
{
    public abstract class ActiveEffectDefinition : ScriptableObject
    {
    }
}
