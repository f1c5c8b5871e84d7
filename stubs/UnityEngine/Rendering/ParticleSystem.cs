// Stand-in for UnityEngine.ParticleSystem (Unity engine, not available here): no particles are simulated or drawn,
// but it plays from enable (Unity's "play on awake") and emits for main.duration, or until stopped when looping.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Loop = true;

        private bool m_Emitting;
        private float m_PlayStartTime;

        public MainModule main => new MainModule(this);

        public bool isEmitting
        {
            get
            {
                if (m_Emitting && !m_Loop && Time.time - m_PlayStartTime >= m_Duration)
                {
                    m_Emitting = false;
                }
                return m_Emitting;
            }
        }

        // With no particles simulated, none outlive the emission.
        public bool isPlaying => isEmitting;

        public void Play()
        {
            if (!isEmitting)
            {
                m_Emitting = true;
                m_PlayStartTime = Time.time;
            }
        }

        public void Stop()
        {
            m_Emitting = false;
        }

        private void OnEnable()
        {
            Play();
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public float duration
            {
                get => m_System.m_Duration;
                set => m_System.m_Duration = value;
            }

            public bool loop
            {
                get => m_System.m_Loop;
                set => m_System.m_Loop = value;
            }
        }
    }
}
