// Stand-in for FMOD for Unity's [EventRef] (FMODUnity, not available here): marks a string field as holding an
// FMOD event path (in Unity, an inspector event picker); it changes nothing at run time.
using System;
using UnityEngine;

namespace FMODUnity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : PropertyAttribute
    {
    }
}
