// Stand-in for UnityEngine's ContactFilter2D (Unity engine, not available here): which colliders a query
// reports; here the layer mask, applied only when useLayerMask is set (SetLayerMask sets it).
namespace UnityEngine
{
    public struct ContactFilter2D
    {
        public bool useLayerMask;
        public LayerMask layerMask;

        public void SetLayerMask(LayerMask layerMask)
        {
            this.layerMask = layerMask;
            useLayerMask = true;
        }

        internal bool Accepts(Collider2D collider)
        {
            return !useLayerMask || (layerMask.value & (1 << collider.gameObject.layer)) != 0;
        }
    }
}
