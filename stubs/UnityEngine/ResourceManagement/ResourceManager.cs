// Stand-in for Unity Addressables' ResourceManager (Unity package, not available here): makes completed operation
// handles, and chains one operation on another (which, every operation being complete, runs at once).
using System;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.ResourceManagement
{
    public class ResourceManager
    {
        // Failed, with a null result's error logged, when errorMsg is given.
        public AsyncOperationHandle<TObject> CreateCompletedOperation<TObject>(TObject result, string errorMsg)
        {
            if (string.IsNullOrEmpty(errorMsg))
            {
                return new AsyncOperationHandle<TObject>(result, AsyncOperationStatus.Succeeded);
            }
            Debug.LogError(errorMsg);
            return new AsyncOperationHandle<TObject>(result, AsyncOperationStatus.Failed);
        }

        public AsyncOperationHandle<TObject> CreateChainOperation<TObject, TObjectDependency>(
            AsyncOperationHandle<TObjectDependency> dependentOp,
            Func<AsyncOperationHandle<TObjectDependency>, AsyncOperationHandle<TObject>> callback)
        {
            return callback(dependentOp);
        }
    }
}
