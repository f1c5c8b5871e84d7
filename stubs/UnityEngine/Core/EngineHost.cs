// Not a Unity type: the host-facing side of the UnityEngine stand-in (Unity engine, not available here). The host
// (a console program or a test) plays Unity's part through it: it runs frames, builds prefabs, fills the asset table
// that Addressables reads, and registers the scene builders that SceneManager.LoadScene runs.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly MainThreadContext s_Context = new MainThreadContext();
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        private static bool s_InFrame;

        // Raised each frame right after MonoBehaviour.Update.
        public static event Action onUpdate;

        // Raised each frame in the tweens/animators slot, with Time.deltaTime.
        public static event Action<float> onAnimate;

        // Installs the engine's single-threaded SynchronizationContext on the calling thread.
        public static void EnsureContext()
        {
            if (!ReferenceEquals(SynchronizationContext.Current, s_Context))
            {
                SynchronizationContext.SetSynchronizationContext(s_Context);
            }
        }

        // Runs one frame: Time, pending Starts, FixedUpdate, Update, onUpdate, coroutines and Invokes, the queued
        // async continuations, onAnimate, LateUpdate, OnGUI, then the destructions queued by Destroy.
        public static void RunFrame()
        {
            EnsureContext();
            if (s_InFrame)
            {
                throw new InvalidOperationException("EngineHost.RunFrame was called from inside a frame.");
            }
            s_InFrame = true;
            try
            {
                Time.BeginFrame();
                Lifecycle.RunPendingStarts();
                // FixedUpdate runs exactly once per frame here; Unity runs it zero or more times
                // per frame, by the fixed timestep.
                Lifecycle.CallAll(m => m.FixedUpdate);
                Lifecycle.CallAll(m => m.Update);
                Raise(onUpdate);
                Coroutines.StepAll();
                s_Context.RunPending();
                Raise(onAnimate, Time.deltaTime);
                Lifecycle.CallAll(m => m.LateUpdate);
                GUI.BeginPass();
                // OnGUI runs once per frame here; Unity calls it once per GUI event, at least for
                // Layout and Repaint.
                Lifecycle.CallAll(m => m.OnGUI);
                GUI.EndPass();
                Lifecycle.ProcessDestroyQueue();
            }
            finally
            {
                s_InFrame = false;
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        // Runs frames until the condition holds (checked before each frame) or maxFrames have run; true if it held.
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }
                RunFrame();
            }
            return condition();
        }

        private static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action handler in handlers.GetInvocationList())
            {
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static void Raise(Action<float> handlers, float value)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action<float> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(value);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // A prefab-space object: it and everything parented under it get no lifecycle messages, are never found by
        // FindObject(s)OfType and never update. Build a prefab's children with CreatePrefab(name, parentTransform).
        // Object.Instantiate makes a scene copy of it.
        public static GameObject CreatePrefab(string name, Transform parent = null)
        {
            EnsureContext();
            GameObject go = new GameObject(name, false, true);
            if (parent is not null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        // The Addressables asset table (keys: AssetReference guids / Addressables keys).
        public static void RegisterAsset(string key, Object asset)
        {
            EnsureContext();
            s_Assets[key] = asset;
        }

        public static Object GetAsset(string key)
        {
            EnsureContext();
            return key != null && s_Assets.TryGetValue(key, out Object asset) ? asset : null;
        }

        // SceneManager.LoadScene(name) runs the builder registered under that name (its build index is the order
        // of registration).
        public static void RegisterScene(string name, Action build)
        {
            EnsureContext();
            SceneManager.Register(name, build);
        }

        // A fresh engine, for tests: destroys the scene's objects (sending OnDisable/OnDestroy), forgets the prefabs,
        // queued work, coroutines, async posts, time, input, GUI clicks, loaded Resources, assets and scenes. Handlers of onUpdate and
        // onAnimate stay subscribed.
        public static void Reset()
        {
            EnsureContext();
            Lifecycle.Reset();
            Coroutines.Reset();
            s_Context.Clear();
            s_Assets.Clear();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Resources.Reset();
        }
    }
}
