// Stand-in for the maker's framework Vo (not published): [RequireReference] (global namespace), marks a field
// that the inspector shows as required to be set. Inspector-only: no behaviour at run time.
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class RequireReferenceAttribute : PropertyAttribute
{
}
