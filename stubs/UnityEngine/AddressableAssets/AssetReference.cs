// Stand-in for Unity Addressables' AssetReference (Unity package, not available here): a serializable reference to
// an asset by key (its guid); loading and instantiating go through Addressables.
using System;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetReference
    {
        [SerializeField] private string m_AssetGUID = "";

        public AssetReference(string guid)
        {
            m_AssetGUID = guid;
        }

        public virtual object RuntimeKey => m_AssetGUID;

        public virtual AsyncOperationHandle<TObject> LoadAssetAsync<TObject>() =>
            Addressables.LoadAssetAsync<TObject>(RuntimeKey);

        public virtual AsyncOperationHandle<GameObject> InstantiateAsync(Transform parent = null,
            bool instantiateInWorldSpace = false) =>
            Addressables.InstantiateAsync(RuntimeKey, parent, instantiateInWorldSpace);

        public override string ToString() => $"[{m_AssetGUID}]";
    }
}
