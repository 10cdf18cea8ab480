// Stand-in for the Unity engine: ParticleSystem and its modules (state only, no particles).
namespace UnityEngine
{
    /// <summary>
    /// A particle system: keeps whether it plays and its settings; emits nothing.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        private bool playing;
        private float startSizeMultiplier = 1f;
        private bool emissionEnabled = true;
        private MinMaxCurve emissionRate = new MinMaxCurve(10f);

        /// <summary>A number or a curve of a module's setting.</summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public float constant { get; set; }
        }

        /// <summary>The main settings; writes go to the system.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float startSizeMultiplier
            {
                get { return system.startSizeMultiplier; }
                set { system.startSizeMultiplier = value; }
            }
        }

        /// <summary>The emission settings; writes go to the system.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }

            public MinMaxCurve rateOverTime
            {
                get { return system.emissionRate; }
                set { system.emissionRate = value; }
            }
        }

        public MainModule main { get { return new MainModule(this); } }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.playing = true;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.playing = false;
            }
        }

        /// <summary>Fast-forwards the system by t seconds and pauses it, as Unity does (it emits nothing).</summary>
        public void Simulate(float t)
        {
            playing = false;
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
