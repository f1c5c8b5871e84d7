// Stand-in for UnityEngine.Resources (Unity engine, not available here): Load<T>(path) reads
// Resources/<path>.json beside the program into a new object of type T (a ScriptableObject): JSON keys are the
// names of the fields Unity serializes; numbers, strings, booleans, enums (by name or number), vectors
// {"x","y"[,"z"[,"w"]]}, colours {"r","g","b","a"}, LayerMask as a number, serializable classes and structs as
// objects, arrays and lists as arrays. UnityEngine.Object-typed fields are left null. A path without a file gives null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

        internal static void Reset()
        {
            s_Loaded.Clear();
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (s_Loaded.TryGetValue((path, systemTypeInstance), out Object loaded) && loaded != null)
            {
                return loaded;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            // Only a concrete ScriptableObject type can be loaded here; asking for any other type,
            // such as a GameObject or Texture2D, gives null. Unity's Resources.Load also returns
            // prefabs, textures and other asset types.
            if (!File.Exists(file) || !typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance)
                || systemTypeInstance.IsAbstract)
            {
                return null;
            }
            ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(systemTypeInstance, true);
            asset.name = Path.GetFileName(path);
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file),
                new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                Populate(asset, document.RootElement, 0);
            }
            SerializationRules.FillEmpty(asset, 0);
            if (asset is ISerializationCallbackReceiver receiver)
            {
                receiver.OnAfterDeserialize();
            }
            asset.SendCreationMessages();
            s_Loaded[(path, systemTypeInstance)] = asset;
            return asset;
        }

        // Sets the serialized fields of target named by the JSON object's keys.
        private static void Populate(object target, JsonElement json, int depth)
        {
            if (json.ValueKind != JsonValueKind.Object)
            {
                throw new FormatException($"Resources: expected a JSON object for {target.GetType().Name}");
            }
            FieldInfo[] fields = SerializationRules.SerializedFields(target.GetType());
            foreach (JsonProperty property in json.EnumerateObject())
            {
                FieldInfo field = Array.Find(fields, f => f.Name == property.Name)
                    ?? Array.Find(fields, f => string.Equals(f.Name, property.Name, StringComparison.OrdinalIgnoreCase));
                if (field == null)
                {
                    continue;
                }
                field.SetValue(target, Convert(property.Value, field.FieldType, depth));
            }
        }

        private static object Convert(JsonElement json, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            if (json.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : SerializationRules.EmptyValue(type, depth);
            }
            if (type == typeof(string))
            {
                return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            }
            if (type == typeof(bool))
            {
                return json.GetBoolean();
            }
            if (type.IsEnum)
            {
                return json.ValueKind == JsonValueKind.String
                    ? Enum.Parse(type, json.GetString(), true)
                    : Enum.ToObject(type, json.GetInt64());
            }
            if (type.IsPrimitive)
            {
                return System.Convert.ChangeType(json.GetDouble(), type);
            }
            if (type == typeof(LayerMask))
            {
                LayerMask mask = json.ValueKind == JsonValueKind.Number ? json.GetInt32()
                    : json.TryGetProperty("value", out JsonElement value) ? value.GetInt32()
                    : json.TryGetProperty("m_Mask", out JsonElement bits) ? bits.GetInt32() : 0;
                return mask;
            }
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                Array array = Array.CreateInstance(elementType, json.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in json.EnumerateArray())
                {
                    array.SetValue(Convert(item, elementType, depth), i++);
                }
                return array;
            }
            if (SerializationRules.IsList(type))
            {
                Type elementType = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray())
                {
                    list.Add(Convert(item, elementType, depth));
                }
                return list;
            }
            object instance = SerializationRules.NewInstance(type);
            if (instance == null || depth >= SerializationRules.MaxDepth)
            {
                return instance;
            }
            Populate(instance, json, depth + 1);
            if (!type.IsValueType)
            {
                SerializationRules.FillEmpty(instance, depth + 1);
            }
            return instance;
        }
    }
}
