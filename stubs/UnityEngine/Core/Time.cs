// Stand-in for UnityEngine.Time (Unity engine, not available here): the frame loop's clock. Every frame lasts a
// fixed 1/60 s (scaled by timeScale for deltaTime and time).
namespace UnityEngine
{
    public static class Time
    {
        private const float FrameStep = 1f / 60f;

        public static float deltaTime { get; private set; } = FrameStep;

        public static float time { get; private set; }

        public static int frameCount { get; private set; }

        public static float timeScale { get; set; } = 1f;

        // The start of a frame.
        internal static void BeginFrame()
        {
            frameCount++;
            deltaTime = FrameStep * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            frameCount = 0;
            time = 0f;
            timeScale = 1f;
            deltaTime = FrameStep;
        }
    }
}
