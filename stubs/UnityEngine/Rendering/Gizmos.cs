// Stand-in for UnityEngine.Gizmos (Unity engine, not available here): editor drawing; keeps its colour and draws
// nothing (OnDrawGizmos is an editor message and is never sent).
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
