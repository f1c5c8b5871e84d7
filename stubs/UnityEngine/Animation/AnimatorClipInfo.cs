// Stand-in for UnityEngine's AnimatorClipInfo (Unity engine, not available here): the clip an Animator is
// playing and its blend weight (always 1: there is no blending here).
namespace UnityEngine
{
    public struct AnimatorClipInfo
    {
        private readonly AnimationClip m_Clip;
        private readonly float m_Weight;

        internal AnimatorClipInfo(AnimationClip clip, float weight)
        {
            m_Clip = clip;
            m_Weight = weight;
        }

        public AnimationClip clip => m_Clip;

        public float weight => m_Weight;
    }
}
