// Stand-in for TMPro's TMP_TextUtilities (TextMesh Pro package, not available here). FindIntersectingLink tells
// which link lies under a screen position; no glyphs are laid out here, so no link has an area on screen and the
// answer is always -1 (no link).
using UnityEngine;

namespace TMPro
{
    public static class TMP_TextUtilities
    {
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            return -1;
        }
    }
}
