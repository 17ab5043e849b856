// Stand-in for UnityEngine.Audio.AudioMixer, AudioMixerGroup and AudioMixerSnapshot: nothing is mixed; the
// mixer records the snapshot it was last told to transition to (the one with the highest weight).
namespace UnityEngine.Audio
{
    /// <summary>A mixer asset; snapshots and groups are separate assets that name it.</summary>
    public class AudioMixer : Object
    {
        /// <summary>The snapshot of the last transition (highest weight), null before any.</summary>
        public AudioMixerSnapshot StandInSnapshot { get; private set; }

        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            for (int i = 0, best = -1; i < snapshots.Length; i++)
                if (snapshots[i] != null && (best < 0 || weights[i] > weights[best])) StandInSnapshot = snapshots[best = i];
        }
    }

    /// <summary>A mixer channel (e.g. BGM or SE) an AudioSource plays into.</summary>
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }

    /// <summary>A state of a mixer that it can transition to.</summary>
    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; set; }
    }
}
