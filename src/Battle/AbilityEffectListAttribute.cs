/*
 * Attribute that carries a single interface Type, kept read-only in interfaceType.
 */
using System;
using UnityEngine;

namespace BeastBreaker.Battle
{
    public class AbilityEffectListAttribute : Attribute
    {
        public readonly Type interfaceType;


        public AbilityEffectListAttribute(Type interfaceType)
        {
            this.interfaceType = interfaceType;
        }
    }
}
