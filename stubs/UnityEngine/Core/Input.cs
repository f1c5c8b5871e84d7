// Stand-in for UnityEngine.Input (Unity engine, not available here): the mouse and keyboard, set by the host.
// A press made between frames shows in the next frame run: Get*Down is true during that frame only.
// Host side: SetMousePosition, PressMouseButton / HoldMouseButton / ReleaseMouseButton, PressKey / HoldKey / ReleaseKey.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // One button's edges and held span, in frame numbers.
        private sealed class ButtonState
        {
            public int downFrame = -1;
            public int upFrame = -1;
            public int heldFrom = -1;
            public int heldUntil = -2;
        }

        private static readonly Dictionary<int, ButtonState> s_Mouse = new Dictionary<int, ButtonState>();
        private static readonly Dictionary<KeyCode, ButtonState> s_Keys = new Dictionary<KeyCode, ButtonState>();

        public static Vector3 mousePosition { get; private set; }

        public static bool mousePresent => true;

        public static bool GetMouseButtonDown(int button) => Get(s_Mouse, button)?.downFrame == Time.frameCount;

        public static bool GetMouseButtonUp(int button) => Get(s_Mouse, button)?.upFrame == Time.frameCount;

        public static bool GetMouseButton(int button) => IsHeld(Get(s_Mouse, button));

        public static bool GetKeyDown(KeyCode key) => Get(s_Keys, key)?.downFrame == Time.frameCount;

        // --- Host side ---

        // The mouse position in screen pixels (0,0 bottom-left; Screen.width x Screen.height).
        public static void SetMousePosition(Vector2 screenPosition)
        {
            mousePosition = new Vector3(screenPosition.x, screenPosition.y, 0f);
        }

        // A click: down and held in the next frame, up in the frame after.
        public static void PressMouseButton(int button) => Press(State(s_Mouse, button));

        // Down in the next frame, then held until released.
        public static void HoldMouseButton(int button) => Hold(State(s_Mouse, button));

        // Held until the current frame, up in the next frame.
        public static void ReleaseMouseButton(int button) => Release(State(s_Mouse, button));

        public static void PressKey(KeyCode key) => Press(State(s_Keys, key));

        public static void HoldKey(KeyCode key) => Hold(State(s_Keys, key));

        public static void ReleaseKey(KeyCode key) => Release(State(s_Keys, key));

        internal static void Reset()
        {
            s_Mouse.Clear();
            s_Keys.Clear();
            mousePosition = Vector3.zero;
        }

        private static void Press(ButtonState state)
        {
            int next = Time.frameCount + 1;
            state.downFrame = next;
            state.heldFrom = next;
            state.heldUntil = next;
            state.upFrame = next + 1;
        }

        private static void Hold(ButtonState state)
        {
            int next = Time.frameCount + 1;
            state.downFrame = next;
            state.heldFrom = next;
            state.heldUntil = int.MaxValue;
            state.upFrame = -1;
        }

        private static void Release(ButtonState state)
        {
            if (state.heldUntil > Time.frameCount)
            {
                state.heldUntil = Time.frameCount;
            }
            state.upFrame = Time.frameCount + 1;
        }

        private static bool IsHeld(ButtonState state) =>
            state != null && state.heldFrom <= Time.frameCount && Time.frameCount <= state.heldUntil;

        private static ButtonState Get<TKey>(Dictionary<TKey, ButtonState> states, TKey key) =>
            states.TryGetValue(key, out ButtonState state) ? state : null;

        private static ButtonState State<TKey>(Dictionary<TKey, ButtonState> states, TKey key)
        {
            if (!states.TryGetValue(key, out ButtonState state))
            {
                state = new ButtonState();
                states[key] = state;
            }
            return state;
        }
    }
}
