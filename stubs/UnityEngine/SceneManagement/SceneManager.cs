// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine, not available here): loading a scene
// queues the destruction of the current scene's objects (except DontDestroyOnLoad ones; they are destroyed at the
// end of the frame and no longer found by FindObject(s)OfType) and at once runs the builder the host registered
// under that name (EngineHost.RegisterScene), or leaves an empty scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        private static Scene s_Active = new Scene("", -1);

        public static Scene GetActiveScene() => s_Active;

        public static void LoadScene(string sceneName)
        {
            int index = s_Scenes.FindIndex(s => s.name == sceneName);
            Load(new Scene(sceneName, index), index >= 0 ? s_Scenes[index].build : null);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= s_Scenes.Count)
            {
                Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded because it is not registered.");
                return;
            }
            Load(new Scene(s_Scenes[sceneBuildIndex].name, sceneBuildIndex), s_Scenes[sceneBuildIndex].build);
        }

        private static void Load(Scene scene, Action build)
        {
            EngineHost.EnsureContext();
            Lifecycle.UnloadScene();
            s_Active = scene;
            if (build == null)
            {
                return;
            }
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Register(string name, Action build)
        {
            int index = s_Scenes.FindIndex(s => s.name == name);
            if (index >= 0)
            {
                s_Scenes[index] = (name, build);
            }
            else
            {
                s_Scenes.Add((name, build));
            }
        }

        internal static void Reset()
        {
            s_Scenes.Clear();
            s_Active = new Scene("", -1);
        }
    }
}
