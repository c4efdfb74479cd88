// Stand-in support: puts the static state of the world stand-ins (physics, random, render/audio settings) back to its start values between runs.
namespace UnityEngine
{
    internal static class WorldReset
    {
        internal static void Reset()
        {
            Physics.Reset();
            Random.InitState(Random.DefaultSeed);
            RenderSettings.fog = false;
            RenderSettings.fogColor = RenderSettings.ambientLight = RenderSettings.ambientSkyColor = Color.gray;
            RenderSettings.fogDensity = 0.01f; RenderSettings.fogStartDistance = 0f; RenderSettings.fogEndDistance = 300f; RenderSettings.ambientIntensity = 1f;
            RenderSettings.fogMode = FogMode.ExponentialSquared;
            QualitySettings.vSyncCount = 1; QualitySettings.antiAliasing = 0;
            AudioListener.volume = 1f;
        }
    }
}
