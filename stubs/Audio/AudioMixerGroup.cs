// Stand-in for UnityEngine.Audio.AudioMixerGroup: a named output an AudioSource plays into.
namespace UnityEngine.Audio
{
    /// <summary>A mixer channel (e.g. BGM or SE).</summary>
    public class AudioMixerGroup : Object
    {
        /// <summary>The mixer this group belongs to.</summary>
        public AudioMixer audioMixer { get; set; }
    }
}
