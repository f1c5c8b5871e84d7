// Stand-in for UnityEngine.QualitySettings (Unity engine, not available here): keeps the values set on it.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
