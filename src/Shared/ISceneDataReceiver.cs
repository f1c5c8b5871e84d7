namespace BeastBreaker.Shared
{
    /// <summary>
    /// A MonoBehaviour in a scene that wants the SceneData the scene was loaded with.
    /// </summary>
    public interface ISceneDataReceiver
    {
        void OnReceivedData(SceneData data);
    }
}
