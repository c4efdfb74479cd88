/*
 * Holds a map's serializable lighting and atmosphere settings: day and night colors for sky,
 * ambient and directional light, and a night light rotation. It also holds the fog mode, two fog
 * densities and an enable flag, plus an optional weather particle system with a chance and an
 * interval buffer.
 */
using UnityEngine;

[System.Serializable]
public class MapInstanceVisuals
{
    [Header("Day/Night Cycle Conditions")]
    public bool _isInteriorInstance;

    [Space]
    public Color _skySolidColor;
    public CameraClearFlags _skyBackgroundType;
    public BakeLightMode _bakeLightMode;
    public Color _fogColor;
    public bool _shareFogWithSkyColor;
    public Color _ambientColor;
    public Color _directionalLightColor;

    [Space]
    public Color _directionalLightNightColor;
    public Color _skySolidNightColor;
    public Color _ambientNightColor;

    [Space]
    public Vector3 _directionalLightNightRotation;

    [Header("Fog")]
    public FogMode _fogMode;
    public float _skybox_fogDensity;
    public float _mainCam_fogDensity;
    public bool _enableFog;

    [Header("Weather Conditions")]
    public ParticleSystem _weatherParticleSystem;
    /// <summary>
    /// The Inspector limits this to 0–100, a whole-percent scale unlike the 0–1 chances elsewhere.
    /// </summary>
    [Range(0, 100)] public int _chanceForWeather;
    public float _weatherIntervalBuffer;

    public enum BakeLightMode
    {
        NONE,
        DAY,
        NIGHT
    }
}
