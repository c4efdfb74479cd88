// Stand-in for UnityEngine audio (AudioSource, AudioClip, AudioListener, AudioReverbZone, UnityEngine.Audio.AudioMixer/AudioMixerGroup): values kept, nothing heard.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { _values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
        public bool ClearFloat(string name) => _values.Remove(name);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        public float length;
        public int frequency = 44100, channels = 2;
        public int samples => (int)(length * frequency);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public float volume = 1f, pitch = 1f, spatialBlend, minDistance = 1f, maxDistance = 500f, time, panStereo, dopplerLevel = 1f, spread;
        public bool loop, mute, playOnAwake = true, bypassEffects;
        public int priority = 128;
        public AudioRolloffMode rolloffMode;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; time = 0f; }
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { isPlaying = false; time = 0f; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioReverbZone : Behaviour
    {
        public float minDistance = 10f, maxDistance = 15f;
    }
}
