/*
 * Empty marker component with no fields or behaviour.
 */
using BeastBreaker.Beasts.Tiles;
using UnityEngine;

namespace BeastBreaker
{
    /// <summary>
    /// Caches the TileShape on the same object when it awakes; RequireComponent makes sure one is
    /// there.
    /// </summary>
    [RequireComponent(typeof(TileShape))]
    public class PackingPolygon : MonoBehaviour
    {
        public TileShape shape { get; private set; }

        private void Awake()
        {
            shape = GetComponent<TileShape>();
        }
    }
}
