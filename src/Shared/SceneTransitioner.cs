using System.Collections.Generic;
using UnityAsync;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BeastBreaker.Shared
{
    /// <summary>
    /// Moves the game from one scene to another and hands the new scene's ISceneDataReceivers their SceneData.
    /// A plain object, made on first use, so it outlives the scenes it loads.
    /// </summary>
    public class SceneTransitioner
    {
        public enum SceneID
        {
            BATTLE,
            WIN,
        }

        private static SceneTransitioner instance;

        public static SceneTransitioner I
        {
            get
            {
                if (instance == null)
                {
                    instance = new SceneTransitioner();
                }

                return instance;
            }
        }

        public static string GetSceneName(SceneID sceneId)
        {
            switch (sceneId)
            {
                case SceneID.BATTLE:
                    return "Battle";
                case SceneID.WIN:
                    return "Win";
                default:
                    return sceneId.ToString();
            }
        }

        /// <summary>
        /// Loads the scene and, once its first frame has run (its objects started), gives every ISceneDataReceiver of
        /// the new scene the data, with the extra data appended.
        /// </summary>
        public async void TransitionToScene(SceneID sceneId, SceneData data, params object[] extraData)
        {
            var sceneData = data != null ? data.With(extraData) : new SceneData(extraData);
            var sceneName = GetSceneName(sceneId);

            // What exists before the load belongs to the old scene, even while its destruction is pending.
            var oldBehaviours = new HashSet<object>(Object.FindObjectsOfType<MonoBehaviour>(), ReferenceEqualityComparer.Instance);

            GameManager.Log($"SceneTransitioner: loading scene '{sceneName}'", LogFilter.Game);
            SceneManager.LoadScene(sceneName);
            await Await.NextUpdate();

            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour is ISceneDataReceiver receiver && !oldBehaviours.Contains(behaviour) && behaviour != null)
                {
                    receiver.OnReceivedData(sceneData);
                }
            }
        }
    }
}
