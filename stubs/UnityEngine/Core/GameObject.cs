// Stand-in for UnityEngine.GameObject (Unity engine, not available here): a named, tagged, layered object holding
// components (a Transform first), active or not, in the scene or (made by EngineHost.CreatePrefab) in prefab space.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Holds its components in m_Components, with the Transform first; a RectTransform takes over
    /// that same slot. It registers with Lifecycle when made and reports activation changes and
    /// added components to it. IsLive (not destroyed, active in the hierarchy, outside prefab
    /// space) decides whether it gets messages. Component searches go through m_Components in order
    /// and the Transform tree depth first.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsPrefabRoot;
        internal bool m_DontDestroyOnLoad;
        internal bool m_SceneUnloading;
        private string m_Tag = "Untagged";
        private int m_Layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, components != null
            && Array.Exists(components, t => t == typeof(RectTransform)), false)
        {
            foreach (Type type in components ?? Type.EmptyTypes)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        // Makes an object with its Transform only; prefab-space objects are flagged before anything else happens.
        internal GameObject(string name, bool rectTransform, bool prefabRoot)
        {
            EngineHost.EnsureContext();
            this.name = name;
            m_IsPrefabRoot = prefabRoot;
            Transform transform = rectTransform ? new RectTransform() : new Transform();
            transform.m_GameObject = this;
            m_Transform = transform;
            m_Components.Add(transform);
            Lifecycle.Register(this);
        }

        public Transform transform => m_Transform;

        public GameObject gameObject => this;

        public int layer
        {
            get => m_Layer;
            // Any int is kept here, whereas Unity accepts only layers 0 to 31 and logs an error
            // for others.
            set => m_Layer = value;
        }

        public string tag
        {
            get => m_Tag;
            // Any non-empty string is accepted and an empty one becomes "Untagged", whereas Unity
            // reports an error for a tag not defined in the project.
            set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        /// <summary>
        /// Only compares strings; Unity also logs an error when the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag) => m_Tag == tag;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t is not null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // In prefab space: made by EngineHost.CreatePrefab, or under such an object.
        internal bool IsPrefab
        {
            get
            {
                for (Transform t = m_Transform; t is not null; t = t.m_Parent)
                {
                    if (t.m_GameObject.m_IsPrefabRoot)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // Active in a scene: gets lifecycle messages.
        internal bool IsLive => !m_Destroyed && activeInHierarchy && !IsPrefab;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool wasLive = IsLive;
            m_ActiveSelf = value;
            Lifecycle.OnLiveChanged(this, wasLive);
        }

        // --- Components ---

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError($"AddComponent: '{componentType}' is not a component type that can be added.");
                return null;
            }
            if (componentType == typeof(Transform))
            {
                return m_Transform;
            }
            if (componentType == typeof(RectTransform))
            {
                return EnsureRectTransform();
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                AddRequired(require.m_Type0);
                AddRequired(require.m_Type1);
                AddRequired(require.m_Type2);
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            Lifecycle.OnComponentAdded(component);
            return component;
        }

        private void AddRequired(Type type)
        {
            if (type == null || type.IsAbstract || type.IsInterface || GetComponent(type) != null)
            {
                return;
            }
            AddComponent(type);
        }

        // Unity replaces a GameObject's Transform with a RectTransform when one is required or added.
        private RectTransform EnsureRectTransform()
        {
            if (m_Transform is RectTransform existing)
            {
                return existing;
            }
            RectTransform rect = new RectTransform();
            rect.m_GameObject = this;
            rect.TakeOver(m_Transform);
            m_Transform.m_Destroyed = true;
            m_Components[0] = rect;
            m_Transform = rect;
            return rect;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T match)
                {
                    return match;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            List<T> results = new List<T>();
            foreach (Component component in m_Components)
            {
                if (component is T match)
                {
                    results.Add(match);
                }
            }
            return results.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> results = new List<T>();
            CollectInChildren(this, includeInactive, results, true);
            return results.Count > 0 ? results[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> results = new List<T>();
            CollectInChildren(this, includeInactive, results, false);
            return results.ToArray();
        }

        // Depth first, this object first; inactive objects (and what is under them) only when includeInactive.
        private static bool CollectInChildren<T>(GameObject go, bool includeInactive, List<T> results, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component component in go.m_Components)
            {
                if (component is T match)
                {
                    results.Add(match);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (CollectInChildren(child.m_GameObject, includeInactive, results, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        // This object first, then its parents; active objects only.
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t is not null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                T found = t.m_GameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        // --- Messages ---

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        // Calls the method of that name on every component of this object that has one; an error when none has.
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            if (!Messages.SendToObject(this, methodName, value))
            {
                Debug.LogError($"SendMessage {methodName} has no receiver!");
            }
        }
    }
}
