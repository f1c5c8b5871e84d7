// Stand-in for UnityEngine.Behaviour (Unity engine, not available here): a component that can be enabled and
// disabled; toggling `enabled` sends OnEnable/OnDisable while its GameObject is active in a scene.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                Lifecycle.OnEnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject is not null && m_GameObject.activeInHierarchy;

        internal override bool IsEnabledSelf => m_Enabled;
    }
}
