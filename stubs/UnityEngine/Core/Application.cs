// Stand-in for UnityEngine.Application (Unity engine, not available here): the running player's settings. The
// program is always playing.
namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying => true;

        public static int targetFrameRate { get; set; } = -1;
    }
}
