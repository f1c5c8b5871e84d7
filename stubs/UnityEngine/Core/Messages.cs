// Part of the UnityEngine stand-in's engine (Unity engine, not available here): finds Unity's messages (Awake,
// Update...) and methods called by name (SendMessage, Invoke) by reflection, any access level, most-derived first,
// and calls them, printing an escaping exception as Debug.LogException does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        internal sealed class Set
        {
            public MethodInfo Awake;
            public MethodInfo OnEnable;
            public MethodInfo Start;
            public MethodInfo FixedUpdate;
            public MethodInfo Update;
            public MethodInfo LateUpdate;
            public MethodInfo OnGUI;
            public MethodInfo OnDisable;
            public MethodInfo OnDestroy;
        }

        private const BindingFlags DeclaredInstance =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, Set> s_Sets = new Dictionary<Type, Set>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods =
            new Dictionary<(Type, string, int), MethodInfo>();

        internal static Set For(Type type)
        {
            if (!s_Sets.TryGetValue(type, out Set set))
            {
                set = new Set
                {
                    Awake = FindMethod(type, "Awake", 0),
                    OnEnable = FindMethod(type, "OnEnable", 0),
                    Start = FindMethod(type, "Start", 0),
                    FixedUpdate = FindMethod(type, "FixedUpdate", 0),
                    Update = FindMethod(type, "Update", 0),
                    LateUpdate = FindMethod(type, "LateUpdate", 0),
                    OnGUI = FindMethod(type, "OnGUI", 0),
                    OnDisable = FindMethod(type, "OnDisable", 0),
                    OnDestroy = FindMethod(type, "OnDestroy", 0)
                };
                s_Sets[type] = set;
            }
            return set;
        }

        // The most-derived instance method of that name taking paramCount parameters (-1: any number).
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            if (s_Methods.TryGetValue((type, name, paramCount), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(DeclaredInstance))
                {
                    if (method.Name == name && !method.IsGenericMethodDefinition
                        && (paramCount < 0 || method.GetParameters().Length == paramCount))
                    {
                        found = method;
                        break;
                    }
                }
            }
            s_Methods[(type, name, paramCount)] = found;
            return found;
        }

        // Calls the method; an exception escaping it is printed and swallowed (the result is then null).
        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target as Object);
                return null;
            }
        }

        // Calls the named method on every component of the object that has one (SendMessage). With a value, a
        // one-parameter method taking it is preferred; a parameterless one is called without it.
        internal static bool SendToObject(GameObject go, string methodName, object value)
        {
            bool received = false;
            foreach (Component component in go.m_Components.ToArray())
            {
                if (component.m_Destroyed)
                {
                    continue;
                }
                Type type = component.GetType();
                MethodInfo one = FindMethod(type, methodName, 1);
                MethodInfo none = FindMethod(type, methodName, 0);
                if (one != null && (value != null || none == null) && Accepts(one, value))
                {
                    Type parameterType = one.GetParameters()[0].ParameterType;
                    object argument = value ?? (parameterType.IsValueType ? Activator.CreateInstance(parameterType) : null);
                    Call(component, one, new[] { argument });
                    received = true;
                }
                else if (none != null)
                {
                    Call(component, none, null);
                    received = true;
                }
            }
            return received;
        }

        private static bool Accepts(MethodInfo method, object value)
        {
            return value == null || method.GetParameters()[0].ParameterType.IsInstanceOfType(value);
        }
    }
}
