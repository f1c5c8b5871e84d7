// Stand-in for the maker's framework Vo (not published): [HideIfBool(field)] (global namespace), the inspector
// hides the field while the named bool field is true. Inspector-only: it keeps the name.
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class HideIfBoolAttribute : PropertyAttribute
{
    public string boolName { get; }

    public HideIfBoolAttribute(string boolName)
    {
        this.boolName = boolName;
    }
}
