// Part of the UnityEngine stand-in's engine (Unity engine, not available here): the registry of objects, the
// lifecycle messages (Awake, OnEnable, Start, OnDisable, OnDestroy) as objects become active or inactive in a scene,
// the per-frame messages, destruction at the end of the frame, and Find*.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private const float TimeEpsilon = 1e-5f;

        private struct PendingDestroy
        {
            public Object obj;
            public float time;
        }

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Component> s_Awoken = new List<Component>();
        private static readonly List<Component> s_PendingStarts = new List<Component>();
        private static readonly List<PendingDestroy> s_DestroyQueue = new List<PendingDestroy>();

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        // Destroys every scene object at once, with their OnDisable/OnDestroy messages, then forgets every object,
        // prefab-space ones too, and all queued work (EngineHost.Reset).
        internal static void Reset()
        {
            foreach (GameObject root in SceneRoots())
            {
                DestroyNow(root);
            }
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component component in go.m_Components)
                {
                    component.m_Destroyed = true;
                }
            }
            s_Objects.Clear();
            s_Awoken.Clear();
            s_PendingStarts.Clear();
            s_DestroyQueue.Clear();
        }

        // --- Activation ---

        internal static void OnComponentAdded(Component component)
        {
            GameObject go = component.m_GameObject;
            if (!go.IsLive)
            {
                return;
            }
            Awaken(component);
            if (go.IsLive && component.IsEnabledSelf)
            {
                Enable(component);
            }
        }

        internal static void OnEnabledChanged(Behaviour behaviour)
        {
            if (behaviour.m_Destroyed || behaviour.m_GameObject is null || !behaviour.m_GameObject.IsLive)
            {
                return;
            }
            if (behaviour.enabled)
            {
                Awaken(behaviour);
                Enable(behaviour);
            }
            else
            {
                Disable(behaviour);
            }
        }

        // Called after an object's activeSelf or parent changed: sends the messages of becoming live or not.
        internal static void OnLiveChanged(GameObject go, bool wasLive)
        {
            bool isLive = go.IsLive;
            if (!wasLive && isLive)
            {
                ActivateTree(go);
            }
            else if (wasLive && !isLive)
            {
                DeactivateTree(go);
            }
        }

        internal static void ActivateTree(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                if (!go.IsLive)
                {
                    return;
                }
                if (component.m_Destroyed || !ReferenceEquals(component.m_GameObject, go))
                {
                    continue;
                }
                Awaken(component);
                if (go.IsLive && component.IsEnabledSelf)
                {
                    Enable(component);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (go.IsLive && child.m_GameObject.IsLive)
                {
                    ActivateTree(child.m_GameObject);
                }
            }
        }

        private static void DeactivateTree(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                Disable(component);
                if (component is MonoBehaviour behaviour)
                {
                    Coroutines.StopAll(behaviour);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DeactivateTree(child.m_GameObject);
            }
        }

        private static void Awaken(Component component)
        {
            if (component.m_Awoken || component.m_Destroyed)
            {
                return;
            }
            component.m_Awoken = true;
            s_Awoken.Add(component);
            MethodInfo awake = Messages.For(component.GetType()).Awake;
            if (awake != null)
            {
                Messages.Call(component, awake, null);
            }
        }

        private static void Enable(Component component)
        {
            if (component.m_EnabledState || component.m_Destroyed)
            {
                return;
            }
            component.m_EnabledState = true;
            if (!component.m_Started && !component.m_StartQueued)
            {
                component.m_StartQueued = true;
                s_PendingStarts.Add(component);
            }
            MethodInfo onEnable = Messages.For(component.GetType()).OnEnable;
            if (onEnable != null)
            {
                Messages.Call(component, onEnable, null);
            }
        }

        private static void Disable(Component component)
        {
            if (!component.m_EnabledState)
            {
                return;
            }
            component.m_EnabledState = false;
            MethodInfo onDisable = Messages.For(component.GetType()).OnDisable;
            if (onDisable != null)
            {
                Messages.Call(component, onDisable, null);
            }
        }

        // --- Frame messages ---

        internal static void RunPendingStarts()
        {
            for (int pass = 0; pass < 100 && s_PendingStarts.Count > 0; pass++)
            {
                Component[] batch = s_PendingStarts.ToArray();
                s_PendingStarts.Clear();
                foreach (Component component in batch)
                {
                    component.m_StartQueued = false;
                    if (component.m_Destroyed || !component.m_EnabledState || component.m_Started)
                    {
                        continue;
                    }
                    component.m_Started = true;
                    MethodInfo start = Messages.For(component.GetType()).Start;
                    if (start == null)
                    {
                        continue;
                    }
                    object result = Messages.Call(component, start, null);
                    if (result is IEnumerator routine && component is MonoBehaviour behaviour)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
            }
        }

        // Calls a per-frame message on every started, enabled component of an active scene object.
        internal static void CallAll(Func<Messages.Set, MethodInfo> message)
        {
            foreach (Component component in s_Awoken.ToArray())
            {
                if (component.m_Destroyed || !component.m_EnabledState || !component.m_Started)
                {
                    continue;
                }
                MethodInfo method = message(Messages.For(component.GetType()));
                if (method != null)
                {
                    Messages.Call(component, method, null);
                }
            }
        }

        // --- Destruction ---

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_DestroyQueue.Add(new PendingDestroy { obj = obj, time = Time.time + Math.Max(0f, delay) });
        }

        // The end of the frame: destroys what is due (and what those destructions queue in turn).
        internal static void ProcessDestroyQueue()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<Object> due = new List<Object>();
                for (int i = 0; i < s_DestroyQueue.Count; i++)
                {
                    if (s_DestroyQueue[i].time <= Time.time + TimeEpsilon)
                    {
                        due.Add(s_DestroyQueue[i].obj);
                        s_DestroyQueue.RemoveAt(i);
                        i--;
                    }
                }
                if (due.Count == 0)
                {
                    break;
                }
                foreach (Object obj in due)
                {
                    DestroyNow(obj);
                }
            }
            s_Awoken.RemoveAll(c => c.m_Destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component component:
                    DestroyComponent(component);
                    break;
                case ScriptableObject scriptable:
                    Messages.Set set = Messages.For(scriptable.GetType());
                    if (set.OnDisable != null)
                    {
                        Messages.Call(scriptable, set.OnDisable, null);
                    }
                    if (set.OnDestroy != null)
                    {
                        Messages.Call(scriptable, set.OnDestroy, null);
                    }
                    scriptable.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.IsLive)
            {
                DeactivateTree(go);
            }
            CallOnDestroyTree(go);
            Transform transform = go.m_Transform;
            transform.m_Parent?.m_Children.Remove(transform);
            transform.m_Parent = null;
            MarkDestroyedTree(go);
        }

        private static void CallOnDestroyTree(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Coroutines.StopAll(behaviour);
                }
                if (component.m_Awoken && !component.m_Destroyed)
                {
                    MethodInfo onDestroy = Messages.For(component.GetType()).OnDestroy;
                    if (onDestroy != null)
                    {
                        Messages.Call(component, onDestroy, null);
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                CallOnDestroyTree(child.m_GameObject);
            }
        }

        private static void MarkDestroyedTree(GameObject go)
        {
            go.m_Destroyed = true;
            s_Objects.Remove(go);
            foreach (Component component in go.m_Components)
            {
                component.m_Destroyed = true;
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                MarkDestroyedTree(child.m_GameObject);
            }
        }

        private static void DestroyComponent(Component component)
        {
            Disable(component);
            if (component is MonoBehaviour behaviour)
            {
                Coroutines.StopAll(behaviour);
            }
            if (component.m_Awoken)
            {
                MethodInfo onDestroy = Messages.For(component.GetType()).OnDestroy;
                if (onDestroy != null)
                {
                    Messages.Call(component, onDestroy, null);
                }
            }
            component.m_GameObject.m_Components.Remove(component);
            component.m_Destroyed = true;
        }

        // --- Scenes and Find ---

        // Queues the destruction of every scene root that is not kept across loads.
        internal static void UnloadScene()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || go.m_Transform.m_Parent is not null || go.IsPrefab || go.m_DontDestroyOnLoad)
                {
                    continue;
                }
                go.m_SceneUnloading = true;
                QueueDestroy(go, 0f);
            }
        }

        internal static List<GameObject> SceneRoots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in s_Objects)
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent is null && !go.IsPrefab && !go.m_SceneUnloading)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }

        // Scene objects (never prefab-space ones, nor those of a scene being unloaded) of the type: GameObjects or
        // components, on active objects.
        internal static List<Object> FindSceneObjects(Type type, bool firstOnly)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in s_Objects)
            {
                if (go.m_Destroyed || go.IsPrefab || go.m_Transform.root.m_GameObject.m_SceneUnloading)
                {
                    continue;
                }
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component component in go.m_Components)
                {
                    if (type.IsInstanceOfType(component))
                    {
                        found.Add(component);
                    }
                }
                if (firstOnly && found.Count > 0)
                {
                    break;
                }
            }
            return found;
        }
    }
}
