// Stand-in for the maker's framework Vo (not published): HoverPopup, a popup that is attached beside or above a
// point, shown by Summon and destroyed by Dismiss (its callers make a new one
// for the next hover); while attached it follows the point.
using UnityEngine;

namespace Vo
{
    public class HoverPopup : MonoBehaviour
    {
        public enum AttachDirection
        {
            SideAttach,
            TopAttach
        }

        public AttachDirection attachDirection;

        private Transform attachPoint;

        public void AttachTo(Transform point)
        {
            attachPoint = point;
            FollowAttachPoint();
        }

        public void Summon()
        {
            gameObject.SetActive(true);
            FollowAttachPoint();
        }

        public void Dismiss()
        {
            Destroy(gameObject);
        }

        private void LateUpdate()
        {
            FollowAttachPoint();
        }

        private void FollowAttachPoint()
        {
            if (attachPoint != null)
            {
                transform.position = attachPoint.position;
            }
        }
    }
}
