// Stand-in for Unity Addressables' Addressables (Unity package, not available here): loads and instantiates assets
// by key from the asset table the host fills (EngineHost.RegisterAsset); every operation completes at once.
using System;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager();

        // The asset under the key, seen as TObject: itself, a GameObject's component, or a component's GameObject.
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            Object asset = EngineHost.GetAsset(key?.ToString());
            if (asset == null)
            {
                return ResourceManager.CreateCompletedOperation<TObject>(default,
                    $"InvalidKeyException: No Location found for Key={key}");
            }
            object result = AsType(asset, typeof(TObject));
            if (result == null)
            {
                return ResourceManager.CreateCompletedOperation<TObject>(default,
                    $"Addressables: the asset with Key={key} is a {asset.GetType().Name}, not a {typeof(TObject).Name}");
            }
            return ResourceManager.CreateCompletedOperation((TObject)result, null);
        }

        // A copy of the GameObject under the key (Object.Instantiate(asset, parent, instantiateInWorldSpace)).
        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Transform parent = null,
            bool instantiateInWorldSpace = false, bool trackHandle = true)
        {
            AsyncOperationHandle<GameObject> load = LoadAssetAsync<GameObject>(key);
            if (load.Status != AsyncOperationStatus.Succeeded)
            {
                return load;
            }
            GameObject instance = Object.Instantiate(load.Result, parent, instantiateInWorldSpace);
            return ResourceManager.CreateCompletedOperation(instance, null);
        }

        private static object AsType(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (asset is GameObject go && (typeof(Component).IsAssignableFrom(type) || type.IsInterface))
            {
                return go.GetComponent(type);
            }
            if (asset is Component component && type == typeof(GameObject))
            {
                return component.gameObject;
            }
            return null;
        }
    }
}
