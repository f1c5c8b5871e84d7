/*
 * Exposes the LineRenderer on the same object, fetched in Awake, so pooled aim segments can be
 * reshaped.
 */
using UnityEngine;

namespace BeastBreaker.Player
{
    public class AimLine : MonoBehaviour
    {
        public LineRenderer line { get; private set; }

        private void Awake()
        {
            line = GetComponent<LineRenderer>();
        }
    }
}
