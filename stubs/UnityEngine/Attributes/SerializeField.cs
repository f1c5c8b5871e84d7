// Stand-in for UnityEngine's SerializeField attribute (Unity engine, not available here): marks a non-public field
// as serialized; Object.Instantiate and Resources.Load copy/read such fields.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
