/*
 * Component that exposes a required prefab pool named viewPool and has no behaviour of its own.
 */
namespace BeastBreaker.DamageZones
{
    public class DamageZonesView : Vo.VoBehaviour
    {
        [RequireReference] public PrefabPool viewPool;
    }
}
