/*
 * Gives each configured Sound its own AudioSource on this object at Awake, copying clip, volume,
 * pitch and loop from it. Sounds are then played or stopped by name lookup, and a manager flagged
 * as global also publishes itself through the static instance.
 */
using UnityEngine.Audio;
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public bool isGlobalAudioManager;
    public Sound[] sounds;

    public void Awake()
    {
        // Each global-flagged manager overwrites the static field, so the last one to wake is the
        // one others reach.
        if (isGlobalAudioManager)
            instance = this;

        foreach (Sound sound in sounds)
        {
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.source.clip = sound.clip;

            sound.source.volume = sound.volume;
            sound.source.pitch = sound.pitch;
            sound.source.loop = sound.loop;
        }
    }

    public void Play(string name)
    {
        // Array.Find returns the first Sound with that name, so with duplicate names only the
        // first is ever played or stopped.
        Sound s = Array.Find(sounds, sound => sound.name == name);

        if (s == null)
        {
            Debug.LogWarning("Sound: " + name + " is not in the AudioManagers sound library.");
            return;
        }

        s.source.Play();
    }

    public void EmitConditionApplyNotice(string _conditionTag)
    {
        // Condition tags are used directly as sound names.
        Play(_conditionTag);
    }

    public void Stop(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);

        if (s == null)
        {
            Debug.LogWarning("Sound: " + name + " is not in the AudioManagers sound library.");
            return;
        }

        s.source.Stop();
    }

    public void StopAllLoops()
    {
        foreach (Sound _sound in sounds)
        {
            if (_sound.loop)
            {
                Stop(_sound.name);
            }
        }
    }
}
