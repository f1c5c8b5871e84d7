// Stand-in for the maker's framework Vo (not published): SingletonManager<T>, a lazily found or made single
// instance (global namespace). For a UnityEngine.Object type it is the one in the scene (a component is added
// to a new GameObject when the scene has none); for a plain class it is created on first use.
using System;
using UnityEngine;

public class SingletonManager<T> where T : class
{
    private static T instance;

    public static T I
    {
        get
        {
            if (IsMissing(instance))
            {
                instance = Find();
            }
            return instance;
        }
    }

    private static bool IsMissing(T value)
    {
        if (value is UnityEngine.Object unityObject)
        {
            return unityObject == null;
        }
        return value == null;
    }

    private static T Find()
    {
        Type type = typeof(T);
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            UnityEngine.Object found = UnityEngine.Object.FindObjectOfType(type);
            if (found == null && typeof(Component).IsAssignableFrom(type))
            {
                found = new GameObject(type.Name).AddComponent(type);
            }
            return found as T;
        }
        return (T)Activator.CreateInstance(type, true);
    }
}
