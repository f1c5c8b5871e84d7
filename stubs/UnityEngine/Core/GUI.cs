// Stand-in for UnityEngine.GUI (Unity engine, not available here): immediate-mode buttons drawn in OnGUI. Nothing is
// drawn; the host sees the labels of the buttons shown in the last frame (shownButtons) and clicks one by label
// (ClickButton): GUI.Button with that label returns true in the next frame run.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        private static readonly Dictionary<string, int> s_Clicks = new Dictionary<string, int>();
        private static List<string> s_Shown = new List<string>();
        private static List<string> s_Showing = new List<string>();

        public static bool Button(Rect position, string text)
        {
            s_Showing.Add(text);
            return s_Clicks.TryGetValue(text, out int frame) && frame == Time.frameCount;
        }

        // --- Host side ---

        // The labels of the buttons that OnGUI showed in the last frame run.
        public static IReadOnlyList<string> shownButtons => s_Shown;

        // Clicks the button with this label: GUI.Button returns true for it in the next frame run.
        public static void ClickButton(string label)
        {
            s_Clicks[label] = Time.frameCount + 1;
        }

        internal static void BeginPass()
        {
            s_Showing = new List<string>();
        }

        internal static void EndPass()
        {
            s_Shown = s_Showing;
        }

        internal static void Reset()
        {
            s_Clicks.Clear();
            s_Shown = new List<string>();
            s_Showing = new List<string>();
        }
    }
}
