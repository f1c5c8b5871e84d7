using UnityEngine;

namespace BeastBreaker.Data
{
    /// <summary>
    /// The element of a beast, an asset known by its name.
    /// </summary>
    public class BeastElement : ScriptableObject
    {
    }
}
