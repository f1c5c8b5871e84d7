// Stand-in for the maker's framework Vo (not published): [ShowIfEnum(field, values...)] (global namespace), the
// inspector shows the field only while the named enum field has one of the named values. Inspector-only: it
// keeps the names.
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class ShowIfEnumAttribute : PropertyAttribute
{
    public string enumName { get; }
    public string[] values { get; }

    public ShowIfEnumAttribute(string enumName, params string[] values)
    {
        this.enumName = enumName;
        this.values = values;
    }
}
