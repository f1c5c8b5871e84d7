using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace BeastBreaker.AssetManagement
{
    /// <summary>
    /// An asset reference to a prefab that is known by one of its components: loading it gives that component.
    /// </summary>
    [Serializable]
    public class AssetReferenceComponent<T> : AssetReference where T : Component
    {
        public AssetReferenceComponent(string guid) : base(guid)
        {
        }

        /// <summary>
        /// Loads the prefab and gives its T component.
        /// </summary>
        public AsyncOperationHandle<T> LoadAssetAsync()
        {
            return Addressables.ResourceManager.CreateChainOperation<T, GameObject>(LoadAssetAsync<GameObject>(), GetComponentOf);
        }

        private AsyncOperationHandle<T> GetComponentOf(AsyncOperationHandle<GameObject> handle)
        {
            T component = handle.Result != null ? handle.Result.GetComponent<T>() : null;
            string error = component == null ? $"The asset {this} has no {typeof(T).Name} component" : null;
            return Addressables.ResourceManager.CreateCompletedOperation(component, error);
        }
    }
}
