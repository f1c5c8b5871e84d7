// Stand-in for the maker's framework Vo (not published): [GameObjectTag] (global namespace), the inspector edits
// the string field as a choice of GameObject tags. Inspector-only.
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class GameObjectTagAttribute : PropertyAttribute
{
}
