// Stand-in for UnityEngine.EventSystems' UIBehaviour (Unity UI package, not available here): the base of the UI
// components; a MonoBehaviour that draws nothing.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => enabled && gameObject.activeInHierarchy;
    }
}
