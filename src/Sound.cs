/*
 * Holds one named clip with AudioSource-style settings: volume, pitch, priority, spatial blend,
 * doppler, rolloff, distances and looping.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    [Range(0f, 1f)] public float volume;
    [Range(0f, 3f)] public float pitch;
    [Range(0, 256)] public int priority;
    [Range(0f, 1f)] public float spatialBlend;
    public float dopplerLevel;
    public AudioRolloffMode rollOff;
    public float minDistance;
    public float maxDistance;
    public bool loop;

    /// <summary>
    /// The source is hidden from the Inspector, but as a public field Unity still serializes it.
    /// </summary>
    [HideInInspector] public AudioSource source;
}
