// Stand-in for UnityEngine.ParticleSystem and its modules (plain replacement of the Unity engine, see README).
// No particles are simulated: the system keeps its settings and whether it is playing.
namespace UnityEngine
{
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        /// <summary>
        /// Holds only a constant that cannot be read back, while Unity's MinMaxCurve also carries
        /// curves and a mode and exposes its constant.
        /// </summary>
        public struct MinMaxCurve
        {
            [SerializeField] private float m_Constant;

            public MinMaxCurve(float constant)
            {
                m_Constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        // Like the engine's modules, a copy of the struct writes through to its particle system.
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve startLifetime
            {
                get { return system.m_StartLifetime; }
                set { system.m_StartLifetime = value; }
            }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem system;

            internal VelocityOverLifetimeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve z
            {
                get { return system.m_VelocityZ; }
                set { system.m_VelocityZ = value; }
            }
        }

        [SerializeField] private MinMaxCurve m_StartLifetime = 5f;
        [SerializeField] private MinMaxCurve m_VelocityZ = 0f;
        [SerializeField] private float m_EmissionRate = 10f;
        [SerializeField] private float m_StartSize = 1f;
        private bool playing;

        public MainModule main => new MainModule(this);

        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);

        public float emissionRate
        {
            get { return m_EmissionRate; }
            set { m_EmissionRate = value; }
        }

        public float startSize
        {
            get { return m_StartSize; }
            set { m_StartSize = value; }
        }

        /// <summary>
        /// Sets only this system's flag, while Unity's Play also starts child particle systems by
        /// default.
        /// </summary>
        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
