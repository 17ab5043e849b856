// Stand-in for UnityEngine.Audio.AudioMixerSnapshot: a named mixer state (an asset naming its mixer).
namespace UnityEngine.Audio
{
    /// <summary>A state of a mixer that it can transition to.</summary>
    public class AudioMixerSnapshot : Object
    {
        /// <summary>The mixer this snapshot belongs to.</summary>
        public AudioMixer audioMixer { get; set; }
    }
}
