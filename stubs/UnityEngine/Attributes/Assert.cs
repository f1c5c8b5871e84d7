// Stand-in for Unity's UnityEngine.Assertions namespace (Unity engine, not available here): the game names the
// namespace in a using and calls none of its members, so its Assert class stands here empty.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
