// Stand-in for the Unity engine: ParticleSystem and the legacy EllipsoidParticleEmitter (keep their settings and play state; no particles).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float emissionRate = 10f;
        public float startRotation;
        public float startLifetime = 5f;
        public bool isPlaying { get; private set; }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
        }

        // A view onto the system it came from, as in the engine.
        public struct EmissionModule
        {
            private readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve rate
            {
                get { return new MinMaxCurve(system.emissionRate); }
                set { system.emissionRate = value.constant; }
            }
        }
    }

    // Legacy particle emitter.
    public class EllipsoidParticleEmitter : Component
    {
        public float maxEmission = 50f;
    }
}
