// Stand-in for UnityEngine.KeyCode (Unity engine, not available here): the key codes the game names, with Unity's
// values.
namespace UnityEngine
{
    public enum KeyCode
    {
        /// <summary>
        /// Only these two of Unity's key codes exist here.
        /// </summary>
        None = 0,
        BackQuote = 96
    }
}
