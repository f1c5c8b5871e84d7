using UnityEngine;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.Data
{
    /// <summary>
    /// A player ability as shown and equipped: its texts, icon and colour, and its battle prefab (a PlayerAbility).
    /// </summary>
    public class AbilityData : ScriptableObject
    {
        public string displayName;
        [TextArea] public string effectDescription;
        [TextArea] public string impactDescription;
        public Sprite icon;
        public Color bgColor = Color.white;
        public AssetReference battlePrefab;
    }
}
