// Stand-in for the Unity engine (audio): lets the game's code run here; not the real Unity engine.
// No sound: sources hold their state, and every Play/PlayOneShot is recorded in AudioSource.Played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public class AudioSource : Behaviour
    {
        // Names of the clips played lately (the last 200), oldest first.
        public static readonly List<string> Played = new List<string>();

        bool playing, paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => playing && !paused;

        static void Record(AudioClip c)
        {
            Played.Add(c != null ? c.name : "(none)");
            if (Played.Count > 200) Played.RemoveAt(0);
        }

        public void Play() { playing = true; paused = false; Record(clip); }
        public void Stop() { playing = paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { Record(clip); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
