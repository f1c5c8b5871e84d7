// Stand-in for the maker's framework Vo (not published): VoInput, pointer helpers. GetSlide follows the
// primary pointer (mouse button 0): Start on the frame it is pressed, Move while held, End on the frame it is
// released, null when no slide is going on. IsOnScreen checks the screen's bounds; IsOverlappingCanvas checks
// the enabled, raycast-target UI graphics of screen-space-overlay canvases (whose rects are in screen pixels).
using UnityEngine;
using UnityEngine.UI;

namespace Vo
{
    public class VoInput
    {
        public static VoInput I { get; } = new VoInput();

        private Slide slide;

        public Slide GetSlide()
        {
            Vector2 pointer = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                slide = new Slide { state = SlideState.Start, curPos = pointer };
            }
            else if (slide != null && Input.GetMouseButtonUp(0))
            {
                slide.state = SlideState.End;
                slide.curPos = pointer;
            }
            else if (slide != null && Input.GetMouseButton(0))
            {
                slide.state = SlideState.Move;
                slide.curPos = pointer;
            }
            else
            {
                slide = null;
            }
            return slide;
        }

        public static bool IsOnScreen(Vector2 screenPoint)
        {
            return screenPoint.x >= 0f && screenPoint.y >= 0f && screenPoint.x < Screen.width
                && screenPoint.y < Screen.height;
        }

        public static bool IsOverlappingCanvas(Vector2 screenPoint)
        {
            foreach (Graphic graphic in Object.FindObjectsOfType<Graphic>())
            {
                if (!graphic.raycastTarget || !graphic.isActiveAndEnabled)
                {
                    continue;
                }
                Canvas canvas = graphic.GetComponentInParent<Canvas>();
                if (canvas == null || canvas.renderMode != RenderMode.ScreenSpaceOverlay)
                {
                    continue;
                }
                RectTransform rectTransform = graphic.rectTransform;
                Rect rect = rectTransform.rect;
                Vector3 min = rectTransform.TransformPoint(rect.min);
                Vector3 max = rectTransform.TransformPoint(rect.max);
                if (screenPoint.x >= Mathf.Min(min.x, max.x) && screenPoint.x <= Mathf.Max(min.x, max.x)
                    && screenPoint.y >= Mathf.Min(min.y, max.y) && screenPoint.y <= Mathf.Max(min.y, max.y)
                    && rect.width > 0f && rect.height > 0f)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
