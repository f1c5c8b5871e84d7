/*
 * Editor-creatable asset that pairs a beast's display name with its default prefab.
 */
using UnityAsync;
using UnityEngine;
using BeastBreaker.Beasts.Conditions;
using UnityEngine.Serialization;

namespace BeastBreaker.Beasts
{
    [CreateAssetMenu(fileName = "NewBeast", menuName = "Beast Breaker/Beast Definition", order = -20)]
    public class BeastDefinition : ScriptableObject
    {
        public Beast defaultPrefab;

        public string displayName = "Beast";
    }
}
