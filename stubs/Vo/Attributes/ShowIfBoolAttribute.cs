// Stand-in for the maker's framework Vo (not published): [ShowIfBool(field)] (global namespace), the inspector
// shows the field only while the named bool field is true. Inspector-only: it keeps the name.
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class ShowIfBoolAttribute : PropertyAttribute
{
    public string boolName { get; }

    public ShowIfBoolAttribute(string boolName)
    {
        this.boolName = boolName;
    }
}
