// Part of the UnityEngine stand-in (Unity engine, not available here): the named values (floats, colours,
// vectors, textures) kept by Material and MaterialPropertyBlock, keyed by Shader.PropertyToID.
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class MaterialProperties
    {
        private readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();

        internal int Count => m_Values.Count;

        internal void Set(int id, object value) => m_Values[id] = value;

        internal T Get<T>(int id) => m_Values.TryGetValue(id, out object value) && value is T t ? t : default;

        internal bool Has(int id) => m_Values.ContainsKey(id);

        internal void Clear() => m_Values.Clear();

        internal void CopyFrom(MaterialProperties other)
        {
            m_Values.Clear();
            foreach (KeyValuePair<int, object> pair in other.m_Values)
            {
                m_Values[pair.Key] = pair.Value;
            }
        }
    }
}
