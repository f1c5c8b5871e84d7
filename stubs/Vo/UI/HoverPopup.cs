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
                // The popup's bottom edge (TopAttach) or left edge (SideAttach) rests on the point.
                Rect rect = transform is RectTransform rectTransform ? rectTransform.rect : default;
                Vector3 offset = attachDirection == AttachDirection.TopAttach ? new Vector3(0f, rect.height / 2f, 0f) : new Vector3(rect.width / 2f, 0f, 0f);
                transform.position = attachPoint.position + offset;
            }
        }
    }
}
