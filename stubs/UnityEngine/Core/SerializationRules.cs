// Part of the UnityEngine stand-in's engine (Unity engine, not available here): Unity's serialization rules, shared
// by Object.Instantiate (which copies what Unity serializes) and Resources.Load (which reads it from JSON).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializationRules
    {
        internal const int MaxDepth = 10;

        private const BindingFlags DeclaredInstance =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // The fields Unity serializes on this type and its bases: public or [SerializeField], not static, not
        // readonly, not [NonSerialized], of a serializable type.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object)
                && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(DeclaredInstance))
                {
                    if (field.IsInitOnly || field.IsNotSerialized || field.IsLiteral)
                    {
                        continue;
                    }
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    if (IsSerializableType(field.FieldType))
                    {
                        fields.Add(field);
                    }
                }
            }
            cached = fields.ToArray();
            s_Fields[type] = cached;
            return cached;
        }

        internal static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializableElement(type.GetElementType());
            }
            if (IsList(type))
            {
                return IsSerializableElement(type.GetGenericArguments()[0]);
            }
            if (type.IsValueType)
            {
                return !type.IsGenericType && type != typeof(decimal) || type.IsSerializable;
            }
            return IsSerializableClass(type);
        }

        private static bool IsSerializableElement(Type type) => !type.IsArray && !IsList(type) && IsSerializableType(type);

        internal static bool IsSerializableClass(Type type) =>
            type.IsClass && type.IsSerializable && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type)
            && !typeof(Delegate).IsAssignableFrom(type) && type != typeof(string) && !IsList(type) && !type.IsArray;

        internal static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        // What Unity's deserialization puts where a serialized field holds nothing: "" for strings, empty arrays and
        // lists, a new instance for a serializable class (to a depth limit); null for object references.
        internal static object EmptyValue(Type type, int depth)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (IsList(type))
            {
                return Activator.CreateInstance(type);
            }
            if (depth < MaxDepth && IsSerializableClass(type))
            {
                object instance = NewInstance(type);
                if (instance != null)
                {
                    FillEmpty(instance, depth + 1);
                }
                return instance;
            }
            return null;
        }

        // A new instance as Unity's deserialization makes one: through the parameterless constructor (so field
        // initialisers run) when there is one, else uninitialised.
        internal static object NewInstance(Type type)
        {
            try
            {
                if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    return Activator.CreateInstance(type, true);
                }
                return RuntimeHelpers.GetUninitializedObject(type);
            }
            catch (Exception)
            {
                return null;
            }
        }

        // Replaces the empty serialized fields of a fresh instance with what Unity's deserialization gives them.
        internal static void FillEmpty(object instance, int depth)
        {
            foreach (FieldInfo field in SerializedFields(instance.GetType()))
            {
                if (!field.FieldType.IsValueType && field.GetValue(instance) == null)
                {
                    field.SetValue(instance, EmptyValue(field.FieldType, depth));
                }
            }
        }
    }
}
