// Stand-in for UnityEngine.ISerializationCallbackReceiver (Unity engine, not available here): Instantiate calls
// OnBeforeSerialize on the original and OnAfterDeserialize on the copy; Resources.Load the latter on what it loads.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
