// Stand-in for UnityEngine.ParticleSystem: play state and module values are kept; no particles are simulated or drawn.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant, constantMin, constantMax;
            public MinMaxCurve(float c) { constant = c; constantMin = c; constantMax = c; }
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }

        [System.Serializable]
        internal class Values
        {
            public bool emissionEnabled = true, loop = true, playOnAwake = true;
            public MinMaxCurve rateOverTime = 10f, startSize = 1f, startLifetime = 5f, startSpeed = 5f;
            public MinMaxGradient startColor = Color.white;
            public float duration = 5f, simulationSpeed = 1f;
            public int maxParticles = 1000;
        }
        internal Values _v = new Values();

        public struct MainModule
        {
            internal Values v;
            public bool loop { get => v.loop; set => v.loop = value; }
            public bool playOnAwake { get => v.playOnAwake; set => v.playOnAwake = value; }
            public float duration { get => v.duration; set => v.duration = value; }
            public float simulationSpeed { get => v.simulationSpeed; set => v.simulationSpeed = value; }
            public int maxParticles { get => v.maxParticles; set => v.maxParticles = value; }
            public MinMaxCurve startSize { get => v.startSize; set => v.startSize = value; }
            public MinMaxCurve startLifetime { get => v.startLifetime; set => v.startLifetime = value; }
            public MinMaxCurve startSpeed { get => v.startSpeed; set => v.startSpeed = value; }
            public MinMaxGradient startColor { get => v.startColor; set => v.startColor = value; }
        }
        public struct EmissionModule
        {
            internal Values v;
            public bool enabled { get => v.emissionEnabled; set => v.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => v.rateOverTime; set => v.rateOverTime = value; }
        }

        public MainModule main => new MainModule { v = _v };
        public EmissionModule emission => new EmissionModule { v = _v };
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isStopped => !isPlaying && !isPaused;
        public bool isEmitting => isPlaying && _v.emissionEnabled;
        public int particleCount { get; private set; }

        ParticleSystem[] Targets(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (var p in Targets(withChildren)) { p.isPlaying = true; p.isPaused = false; } }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren, ParticleSystemStopBehavior behavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (var p in Targets(withChildren)) { p.isPlaying = false; p.isPaused = false; if (behavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.particleCount = 0; }
        }
        public void Pause(bool withChildren = true) { foreach (var p in Targets(withChildren)) { p.isPlaying = false; p.isPaused = true; } }
        public void Clear(bool withChildren = true) { foreach (var p in Targets(withChildren)) p.particleCount = 0; }
        public void Emit(int count) { particleCount += count; }
    }
}
