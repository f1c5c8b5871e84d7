// Stand-in for TMPro's TMP_TextUtilities (TextMesh Pro package, not available here). FindIntersectingLink tells
// which link has a character (as textInfo lays them out) under a screen position, or -1; the camera is null for a
// screen-space overlay canvas, where screen and world positions are the same.
using UnityEngine;

namespace TMPro
{
    public static class TMP_TextUtilities
    {
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            TMP_TextInfo textInfo = text.textInfo;
            for (int i = 0; i < textInfo.linkCount; i++)
            {
                TMP_LinkInfo link = textInfo.linkInfo[i];
                for (int c = link.linkTextfirstCharacterIndex; c < link.linkTextfirstCharacterIndex + link.linkTextLength; c++)
                {
                    Vector3 bottomLeft = text.transform.TransformPoint(textInfo.characterInfo[c].bottomLeft);
                    Vector3 topRight = text.transform.TransformPoint(textInfo.characterInfo[c].topRight);
                    if (Rect.MinMaxRect(bottomLeft.x, bottomLeft.y, topRight.x, topRight.y).Contains(position))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
