// Stand-in for Rewired's Player (Rewired input package, not available here): the actions of one player.
// There is no input device: the host presses an action with PressButton, and the action reads as pressed during
// the next frame run only (pressFrame = Time.frameCount + 1, compared with UnityEngine.Time.frameCount, which
// the frame loop increments at the start of each frame), the rule UnityEngine.Input follows for keys.
// Action ids used by the game: 2 select, 3 cancel, 6 up, 7 right, 8 left, 9 down, 10-13 abilities 1-4, 14 end turn.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        private readonly Dictionary<int, int> pressFrames = new Dictionary<int, int>();
        private int lastFrame;

        internal Player()
        {
        }

        // Host-facing: presses the action for one frame, the next frame that runs.
        public void PressButton(int actionId)
        {
            ForgetPressesBeforeReset();
            pressFrames[actionId] = Time.frameCount + 1;
        }

        // True during the frame in which the action went down.
        public bool GetButtonDown(int actionId)
        {
            ForgetPressesBeforeReset();
            return pressFrames.TryGetValue(actionId, out int pressFrame) && pressFrame == Time.frameCount;
        }

        // EngineHost.Reset restarts the frame count: a press made before it would read as down again.
        private void ForgetPressesBeforeReset()
        {
            if (Time.frameCount < lastFrame)
            {
                pressFrames.Clear();
            }
            lastFrame = Time.frameCount;
        }

        // True on the frame the action goes down and on its repeats while held; a host press is a one-frame tap,
        // so this is its down frame.
        public bool GetButtonRepeating(int actionId)
        {
            return GetButtonDown(actionId);
        }
    }
}
