// Stand-in for UnityAsync's Await (UnityAsync package, not available here): awaitable waits measured in the
// frame loop's frames and time (Time.frameCount, Time.time), checked once per frame on EngineHost.onUpdate.
using System;
using UnityEngine;

namespace UnityAsync
{
    public static class Await
    {
        // Resumes in the next frame's update.
        public static AwaitInstruction NextUpdate()
        {
            return Frames(1);
        }

        // Resumes once `count` frames have started since the call.
        public static AwaitInstruction Frames(int count)
        {
            int endFrame = Time.frameCount + count;
            return new AwaitInstruction(() => Time.frameCount >= endFrame);
        }

        // Resumes once Time.time has advanced by `seconds` since the call (at once when seconds <= 0).
        public static AwaitInstruction Seconds(float seconds)
        {
            float startTime = Time.time;
            return new AwaitInstruction(() => Time.time - startTime >= seconds);
        }

        // Resumes once the condition holds (at once if it already does); checked once per frame.
        public static AwaitInstruction Until(Func<bool> condition)
        {
            return new AwaitInstruction(condition);
        }
    }
}
