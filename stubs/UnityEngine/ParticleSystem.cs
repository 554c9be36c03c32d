// A plain stand-in for Unity's engine: a particle system that keeps its settings and draws nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing = true;
        float rate = 10, forceX, forceY;

        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;

        public EmissionModule emission => new EmissionModule { system = this };
        public ForceOverLifetimeModule forceOverLifetime => new ForceOverLifetimeModule { system = this };

        /// <summary>Writes through to its system, as Unity's modules do.</summary>
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public float rateOverTime { get => system.rate; set => system.rate = value; }
        }

        public struct ForceOverLifetimeModule
        {
            internal ParticleSystem system;
            public float x { get => system.forceX; set => system.forceX = value; }
            public float y { get => system.forceY; set => system.forceY = value; }
        }
    }
}
