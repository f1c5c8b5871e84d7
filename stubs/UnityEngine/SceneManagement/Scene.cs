// Stand-in for UnityEngine.SceneManagement.Scene (Unity engine, not available here): the loaded scene's name and
// build index (its registration order with EngineHost.RegisterScene, -1 when none was registered).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }

        public int buildIndex { get; }
    }
}
