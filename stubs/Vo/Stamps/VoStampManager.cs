// Stand-in for the maker's framework Vo (not published): VoStampManager (global namespace), the scene component
// that pops short texts ("-2", "Blocked!", "+1 Action!") up in the world. Nothing is drawn here: a stamp is
// printed as one line with its text and world position.
using System;
using System.Globalization;
using UnityEngine;

public class VoStampManager : MonoBehaviour
{
    // Shows the text at the world position; when parent is given the position is local to it.
    // onComplete runs once the stamp is over, at once here.
    public void Stamp(string text, Color color, Vector3 position, StampInfo info, Transform parent = null,
        Action onComplete = null)
    {
        Vector3 world = parent != null ? parent.TransformPoint(position) : position;
        Debug.Log(string.Format(CultureInfo.InvariantCulture, "[Stamp] {0} at ({1:0.00}, {2:0.00})", text, world.x,
            world.y));
        onComplete?.Invoke();
    }
}
