// Stand-in for Unity's ParticleSystem: keeps its playing state and main settings; emits nothing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool m_IsPlaying;
        private float m_Duration = 5f;
        private float m_StartLifetime = 5f;
        private Color m_StartColor = Color.white;
        private float m_EmissionRate = 10f;

        public bool isPlaying
        {
            get { return m_IsPlaying; }
        }

        public float duration
        {
            get { return m_Duration; }
        }

        public float startLifetime
        {
            get { return m_StartLifetime; }
            set { m_StartLifetime = value; }
        }

        public Color startColor
        {
            get { return m_StartColor; }
            set { m_StartColor = value; }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public void Play()
        {
            m_IsPlaying = true;
        }

        public void Stop()
        {
            m_IsPlaying = false;
        }

        public void Clear()
        {
        }

        /// <summary>
        /// The argument t is ignored, and the only effect is to mark the system as not playing.
        /// Unity fast-forwards the particles by t and then pauses the system.
        /// </summary>
        public void Simulate(float t)
        {
            m_IsPlaying = false;
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal EmissionModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            public float rate
            {
                get { return m_ParticleSystem.m_EmissionRate; }
                set { m_ParticleSystem.m_EmissionRate = value; }
            }
        }
    }
}
