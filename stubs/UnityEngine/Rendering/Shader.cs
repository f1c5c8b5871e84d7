// Stand-in for UnityEngine.Shader (Unity engine, not available here): a named shader; PropertyToID gives each
// property name a stable id for the session.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

        private Shader()
        {
        }

        public static Shader Find(string name) => new Shader { name = name };

        public static int PropertyToID(string name)
        {
            if (!s_Ids.TryGetValue(name, out int id))
            {
                id = s_Ids.Count;
                s_Ids[name] = id;
            }
            return id;
        }
    }
}
