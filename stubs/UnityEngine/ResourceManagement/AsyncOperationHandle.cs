// Stand-in for Unity Addressables' AsyncOperationHandle (Unity package, not available here): the handle of an
// operation that has already completed (the asset table answers at once); its Task is completed and WaitForCompletion
// returns its result.
using System;
using System.Threading.Tasks;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None = 0,
        Succeeded = 1,
        Failed = 2
    }

    public struct AsyncOperationHandle<TObject>
    {
        internal AsyncOperationHandle(TObject result, AsyncOperationStatus status)
        {
            Result = result;
            Status = status;
        }

        public TObject Result { get; }

        public AsyncOperationStatus Status { get; }

        public Task<TObject> Task => System.Threading.Tasks.Task.FromResult(Result);

        public TObject WaitForCompletion() => Result;
    }
}
