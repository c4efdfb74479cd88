/*
 * A central audio helper reached through the static _current set in Awake. Sounds play on a given
 * AudioSource with volume and pitch drawn at random from ranges packed into NetAudio_Subparams.
 * Play_NewSpawnAudioClip first moves the source to a spawned object's position, and global clips
 * go out as one-shots on a shared source.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScriptableAudio : MonoBehaviour
{
    public static ScriptableAudio _current;

    [Header("Audio Clips")]
    public AudioClip _pickUpNormal;
    public Dictionary<string, AudioClip> _uiCursor_Grab = new Dictionary<string, AudioClip>();
    public AudioSource _globalAudioSource;

    public void Awake()
    {
        _current = this;
    }

    /// <summary>
    /// Only assigns the clip; playing it is left to Play_NetAudio.
    /// </summary>
    public static void Init_NetAudio(AudioSource _aSrc, AudioClip _clip)
    {
        _aSrc.clip = _clip;
    }

    public NetAudio_Subparams Get_NewAudioSubParams(float _minVolume, float _maxVolume, float _minPitch, float _maxPitch)
    {
        return new NetAudio_Subparams { _minVolume = _minVolume, _maxVolume = _maxVolume, _minPitch = _minPitch, _maxPitch = _maxPitch };
    }

    public void Play_NetAudio(AudioSource _aSrc, NetAudio_Subparams _params, float _delay)
    {
        // Random.Range for floats includes both ends, so equal bounds give a fixed value, and a
        // 0.8–1.2 pitch range yields anything in that span.
        _aSrc.volume = Random.Range(_params._minVolume, _params._maxVolume);
        _aSrc.pitch = Random.Range(_params._minPitch, _params._maxPitch);
        _aSrc.Play();
    }

    public void Play_NewSpawnAudioClip(AudioSource _aSrc, GameObject _spawnObject, float _minVolume, float _maxVolume, float _minPitch, float _maxPitch)
    {
        _aSrc.transform.position = _spawnObject.transform.position;
        Play_NetAudio(_aSrc, Get_NewAudioSubParams(_minVolume, _maxVolume, _minPitch, _maxPitch), 0f);
    }

    public void Init_NewGlobalAudioClip(AudioClip _clip, float _volume)
    {
        // PlayOneShot lets clips overlap on the shared source without replacing its clip.
        _globalAudioSource.PlayOneShot(_clip, _volume);
    }
}
