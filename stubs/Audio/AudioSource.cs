// Stand-in for UnityEngine.AudioSource: nothing is heard; a clip "plays" for its length in frame time
// (or until stopped when looping), so isPlaying behaves as in Unity.
using UnityEngine.Audio;

namespace UnityEngine
{
    /// <summary>Plays one clip at a time.</summary>
    public sealed class AudioSource : Behaviour
    {
        private AudioClip current;
        [System.NonSerialized] private bool playing;
        [System.NonSerialized] private double startTime;

        /// <summary>The clip to play; changing it stops the playback.</summary>
        public AudioClip clip
        {
            get => current;
            set
            {
                if (value != current) playing = false;
                current = value;
            }
        }

        public bool loop { get; set; }

        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>True from Play (with a clip) until the clip's length has passed, or Stop.</summary>
        public bool isPlaying =>
            playing && current != null && (loop || Time.PreciseTime - startTime < current.length - 1e-6);

        /// <summary>Starts the clip from its beginning; without a clip nothing plays.</summary>
        public void Play()
        {
            playing = current != null;
            startTime = Time.PreciseTime;
        }

        public void Stop() => playing = false;

        public override string StandInDescribe() =>
            isPlaying ? $"audio {current.name}{(loop ? " (loop)" : "")}" : null;
    }
}
