/*
 * Holds serializable per-creep audio settings: a pitch value clamped in the Inspector, plus
 * attack, pain and death clips.
 */
using UnityEngine;

[System.Serializable]
public class GeneralCreepAudio
{
    [Range(-3f, 3f)]
    public float _dynamicAudioPitch;

    [Space]
    public AudioClip[] _attackSfx;
    public AudioClip _painSfx;
    public AudioClip _deathSfx;
}
