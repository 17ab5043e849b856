// Stand-in for UnityEngine.Audio.AudioMixer: nothing is mixed; it records the snapshot it was last
// told to transition to (the one with the highest weight).
using System.Linq;

namespace UnityEngine.Audio
{
    /// <summary>A mixer asset; snapshots and groups are separate assets that name it.</summary>
    public class AudioMixer : Object
    {
        /// <summary>The snapshot of the last transition (highest weight), null before any.</summary>
        public AudioMixerSnapshot StandInSnapshot { get; private set; }

        /// <summary>Blends to the snapshots with the weights; the stand-in keeps the heaviest one.</summary>
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            int best = Enumerable.Range(0, snapshots.Length).Where(i => snapshots[i] != null)
                .OrderByDescending(i => i < weights.Length ? weights[i] : 0f).DefaultIfEmpty(-1).First();
            if (best < 0) return;
            StandInSnapshot = snapshots[best];
        }
    }
}
