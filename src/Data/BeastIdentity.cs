using BeastBreaker.AssetManagement;
using UnityEngine;

namespace BeastBreaker.Data
{
    /// <summary>
    /// A kind of beast that can be fought: the asset reference of its battle prefab.
    /// </summary>
    public class BeastIdentity : ScriptableObject
    {
        public AssetReferenceBeast battlePrefab;
    }
}
