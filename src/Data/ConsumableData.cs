using UnityEngine;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.Data
{
    /// <summary>
    /// A consumable the avatar can carry into a fight: its battle prefab (a Consumable), its uses and its icon.
    /// </summary>
    public class ConsumableData : ScriptableObject
    {
        public AssetReference battlePrefab;
        public int uses = 1;
        public Sprite icon;
    }
}
