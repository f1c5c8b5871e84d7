// Stand-in for UnityEngine.ScriptableObject (Unity engine, not available here): a data object outside any
// GameObject; CreateInstance runs its initialisers, then its Awake and OnEnable messages.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError($"Instance of {type} couldn't be created because it is not a ScriptableObject type that can be made.");
                return null;
            }
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.SendCreationMessages();
            return instance;
        }

        internal void SendCreationMessages()
        {
            Messages.Set set = Messages.For(GetType());
            if (set.Awake != null)
            {
                Messages.Call(this, set.Awake, null);
            }
            if (set.OnEnable != null)
            {
                Messages.Call(this, set.OnEnable, null);
            }
        }
    }
}
