// Stand-in for the Unity engine (audio): lets the game's code run here; not the real Unity engine.
// No sound: sources hold their state, and every Play/PlayOneShot is recorded in AudioSource.Played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        // Names of the clips played lately (the last 200), oldest first.
        public static readonly List<string> Played = new List<string>();

        bool playing, paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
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
    }
}
