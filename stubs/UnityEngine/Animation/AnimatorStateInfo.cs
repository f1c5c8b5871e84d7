// Stand-in for UnityEngine's AnimatorStateInfo (Unity engine, not available here): what an Animator reports
// about its current state (full-path hash, clip length, normalized time, loop flag).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly int m_FullPath;
        private readonly float m_Length;
        private readonly float m_NormalizedTime;
        private readonly bool m_Loop;

        internal AnimatorStateInfo(AnimatorControllerState state, double time)
        {
            m_FullPath = state.fullPathHash;
            m_Length = state.clip.length;
            m_NormalizedTime = (float)(time / state.clip.length);
            m_Loop = state.clip.isLooping;
        }

        public int fullPathHash => m_FullPath;

        // Seconds of the state's clip.
        public float length => m_Length;

        // Integer part: loops done; fraction: progress in the current loop. Keeps growing past 1 when a
        // non-looping state has ended and stays.
        public float normalizedTime => m_NormalizedTime;

        public bool loop => m_Loop;
    }
}
