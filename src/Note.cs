using UnityEngine;

namespace BeastBreaker
{
    /// <summary>
    /// Has no fields or methods, so only its presence as a component matters.
    /// </summary>
    public class Note : MonoBehaviour
    {}
}
