// Stand-in for the Unity engine: ParticleSystem and its modules (state only, no particles).
namespace UnityEngine
{
    /// <summary>
    /// A particle system: plays and stops in simulated time (a looping one until stopped, else for its
    /// duration) and keeps its settings; emits nothing.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        private bool playing;
        private float playStart;
        private float startSizeMultiplier = 1f;
        private bool emissionEnabled = true;
        private bool loop = true;
        private float duration = 5f;

        /// <summary>A number or a curve of a module's setting.</summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public float constant { get; set; }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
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

            public bool loop
            {
                get { return system.loop; }
                set { system.loop = value; }
            }

            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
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
        }

        public MainModule main { get { return new MainModule(this); } }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public bool isPlaying
        {
            get { return playing && (loop || Time.time - playStart < duration); }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                if (!system.isPlaying)
                {
                    system.playing = true;
                    system.playStart = Time.time;
                }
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

        /// <summary>Fast-forwards the system by t seconds (it emits nothing).</summary>
        public void Simulate(float t)
        {
            playStart -= t;
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
