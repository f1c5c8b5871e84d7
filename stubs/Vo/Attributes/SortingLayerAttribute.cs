// Stand-in for the maker's framework Vo (not published): [SortingLayer] (namespace Vo, beside Unity's
// SortingLayer struct), the inspector edits the string field as a choice of sorting layer names.
// Inspector-only.
using System;
using UnityEngine;

namespace Vo
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SortingLayerAttribute : PropertyAttribute
    {
    }
}
