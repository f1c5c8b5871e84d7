// Part of the UnityEngine stand-in's engine (Unity engine, not available here): Object.Instantiate. Copies a whole
// GameObject hierarchy (or a single asset object) the way Unity's serialization does: the serialized fields of every
// component, with references into the copied hierarchy pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_StructReferenceFields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position,
            Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            EngineHost.EnsureContext();
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot is null)
            {
                return CloneAsset(original);
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<(Component source, Component copy)> pairs = new List<(Component, Component)>();
            GameObject copyRoot = CopyStructure(sourceRoot, map, pairs);

            foreach ((Component source, Component _) in pairs)
            {
                if (source is ISerializationCallbackReceiver receiver)
                {
                    CallSafely(receiver.OnBeforeSerialize, source);
                }
            }
            foreach ((Component source, Component copy) in pairs)
            {
                CopyFields(source, copy, map, 0);
            }

            // The root's pose: the original's world pose, or what the caller asked.
            Transform sourceTransform = sourceRoot.transform;
            Transform copyTransform = copyRoot.transform;
            copyRoot.name = sourceRoot.name + "(Clone)";
            if (parent is not null)
            {
                copyTransform.m_Parent = parent;
                parent.m_Children.Add(copyTransform);
            }
            if (position.HasValue)
            {
                copyTransform.position = position.Value;
                copyTransform.rotation = rotation ?? Quaternion.identity;
            }
            else if (parent is null || worldSpace)
            {
                copyTransform.position = sourceTransform.position;
                copyTransform.rotation = sourceTransform.rotation;
                if (parent is not null)
                {
                    Vector3 world = sourceTransform.lossyScale;
                    Vector3 parentScale = parent.lossyScale;
                    copyTransform.localScale = new Vector3(Divide(world.x, parentScale.x),
                        Divide(world.y, parentScale.y), Divide(world.z, parentScale.z));
                }
            }

            foreach ((Component _, Component copy) in pairs)
            {
                if (copy is ISerializationCallbackReceiver receiver)
                {
                    CallSafely(receiver.OnAfterDeserialize, copy);
                }
            }

            if (copyRoot.IsLive)
            {
                Lifecycle.ActivateTree(copyRoot);
            }
            return map[original];
        }

        private static float Divide(float value, float by) => by == 0f ? 0f : value / by;

        private static void CallSafely(Action action, Object context)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e, context);
            }
        }

        // Makes the GameObjects and (empty) components of the copy, recording source -> copy.
        private static GameObject CopyStructure(GameObject source, Dictionary<Object, Object> map,
            List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform, false);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            foreach (Component component in source.m_Components)
            {
                if (component.m_Destroyed)
                {
                    continue;
                }
                Component copyComponent;
                if (component is Transform)
                {
                    copyComponent = copy.transform;
                }
                else
                {
                    copyComponent = (Component)Activator.CreateInstance(component.GetType(), true);
                    copyComponent.m_GameObject = copy;
                    copy.m_Components.Add(copyComponent);
                }
                map[component] = copyComponent;
                pairs.Add((component, copyComponent));
            }
            foreach (Transform child in source.transform.m_Children)
            {
                if (child.m_GameObject.m_Destroyed)
                {
                    continue;
                }
                GameObject childCopy = CopyStructure(child.m_GameObject, map, pairs);
                childCopy.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(childCopy.transform);
            }
            return copy;
        }

        // A copy of an object that is not part of a GameObject (ScriptableObject, Material, Mesh, ...).
        private static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance)
            {
                [original] = copy
            };
            if (original is ISerializationCallbackReceiver before)
            {
                CallSafely(before.OnBeforeSerialize, original);
            }
            CopyFields(original, copy, map, 0);
            if (copy is Material material)
            {
                material.CopyPropertiesFrom((Material)original);
            }
            copy.name = original.name + "(Clone)";
            if (copy is ISerializationCallbackReceiver after)
            {
                CallSafely(after.OnAfterDeserialize, copy);
            }
            if (copy is ScriptableObject scriptable)
            {
                scriptable.SendCreationMessages();
            }
            return copy;
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo field in SerializationRules.SerializedFields(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.FieldType, field.GetValue(source), map, depth));
            }
        }

        private static object CopyValue(Type declaredType, object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return SerializationRules.EmptyValue(declaredType, depth);
            }
            if (value is Object unityObject)
            {
                return map.TryGetValue(unityObject, out Object mapped) ? mapped : unityObject;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
            {
                return value;
            }
            if (type.IsValueType)
            {
                return CopyStruct(type, value, map, depth);
            }
            if (value is Array array)
            {
                Type elementType = type.GetElementType();
                Array copy = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(elementType, array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (SerializationRules.IsList(type))
            {
                Type elementType = type.GetGenericArguments()[0];
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type, list.Count);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(elementType, item, map, depth));
                }
                return copy;
            }
            if (depth >= SerializationRules.MaxDepth || !SerializationRules.IsSerializableClass(type))
            {
                return null;
            }
            object instance = SerializationRules.NewInstance(type);
            if (instance == null)
            {
                return null;
            }
            // Nested serializable instances get their fields copied here without OnBeforeSerialize
            // or OnAfterDeserialize calls. In this stub only the components and a cloned asset get
            // those calls, while Unity also calls them on serializable classes held in fields.
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }

        // A struct is copied whole; its serialized reference-typed fields are then copied deeply.
        private static object CopyStruct(Type type, object value, Dictionary<Object, Object> map, int depth)
        {
            if (!s_StructReferenceFields.TryGetValue(type, out FieldInfo[] referenceFields))
            {
                referenceFields = Array.FindAll(SerializationRules.SerializedFields(type), f => !f.FieldType.IsValueType);
                s_StructReferenceFields[type] = referenceFields;
            }
            if (referenceFields.Length == 0 || depth >= SerializationRules.MaxDepth)
            {
                return value;
            }
            object boxed = value;
            foreach (FieldInfo field in referenceFields)
            {
                field.SetValue(boxed, CopyValue(field.FieldType, field.GetValue(value), map, depth + 1));
            }
            return boxed;
        }
    }
}
