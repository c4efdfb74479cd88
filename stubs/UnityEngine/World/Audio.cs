// Stand-in for UnityEngine audio (AudioSource, AudioClip, AudioListener, AudioReverbZone, UnityEngine.Audio.AudioMixer): values kept, nothing heard.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { _values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }
}

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend, minDistance = 1f, maxDistance = 500f, time, panStereo, dopplerLevel = 1f, spread;
        public bool loop, mute;
        public int priority = 128;
        public AudioRolloffMode rolloffMode;
        public bool isPlaying { get; private set; }
        bool _paused;
        public void Play() { isPlaying = true; _paused = false; time = 0f; }
        /// <summary>
        /// The delay is ignored and playback starts at once, where Unity waits the given seconds.
        /// </summary>
        public void PlayDelayed(float delay) => Play();
        /// <summary>
        /// Both overloads play nothing and leave isPlaying as it was; Unity plays the clip once on
        /// top of whatever the source is playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { isPlaying = false; _paused = false; time = 0f; }
        public void Pause() { _paused |= isPlaying; isPlaying = false; }
        public void UnPause() { isPlaying |= _paused; _paused = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioReverbZone : Behaviour
    {
        public float minDistance = 10f, maxDistance = 15f;
    }
}
