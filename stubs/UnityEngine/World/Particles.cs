// Stand-in for UnityEngine.ParticleSystem: play state, particle count and emission values are kept; no particles are simulated or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float c) { constant = c; }
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }

        [System.Serializable]
        internal class Values
        {
            public bool emissionEnabled = true;
            public MinMaxCurve rateOverTime = 10f;
        }
        internal Values _v = new Values();

        public struct EmissionModule
        {
            internal Values v;
            public bool enabled { get => v.emissionEnabled; set => v.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => v.rateOverTime; set => v.rateOverTime = value; }
        }

        public EmissionModule emission => new EmissionModule { v = _v };
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        ParticleSystem[] Targets(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public void Play(bool withChildren = true) { foreach (var p in Targets(withChildren)) p.isPlaying = true; }
        public void Stop(bool withChildren = true) { foreach (var p in Targets(withChildren)) p.isPlaying = false; }
        public void Clear(bool withChildren = true) { foreach (var p in Targets(withChildren)) p.particleCount = 0; }
        /// <summary>
        /// Adds the count straight to particleCount with no upper limit; Unity creates real
        /// particles and never lets the live count exceed the system's maxParticles.
        /// </summary>
        public void Emit(int count) { particleCount += count; }
    }
}
