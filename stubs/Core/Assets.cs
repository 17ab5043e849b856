// Stand-in for UnityEngine.TextAsset and UnityEngine.AudioClip: text files and sound clips (length read
// from the WAV header; no samples are played).
using System;
using System.Text;

namespace UnityEngine
{
    /// <summary>A text file under Resources (*.txt, *.json).</summary>
    public class TextAsset : Object
    {
        internal TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    /// <summary>A sound clip; its name is the file name.</summary>
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>Frees the sample data; a stand-in clip holds none, so this always succeeds.</summary>
        public bool UnloadAudioData() => true;

        /// <summary>Reads the RIFF header: the fmt chunk's byte rate and the data chunk's size.</summary>
        internal static AudioClip FromWav(string name, byte[] data)
        {
            if (data.Length < 12 || Encoding.ASCII.GetString(data, 0, 4) != "RIFF" ||
                Encoding.ASCII.GetString(data, 8, 4) != "WAVE")
                throw new FormatException($"{name}.wav is not a RIFF/WAVE file");
            var clip = new AudioClip { name = name };
            int byteRate = 0;
            for (int pos = 12; pos + 8 <= data.Length;)
            {
                string id = Encoding.ASCII.GetString(data, pos, 4);
                int size = BitConverter.ToInt32(data, pos + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(data, pos + 16);
                else if (id == "data" && byteRate > 0) clip.length = Math.Min(size, data.Length - pos - 8) / (float)byteRate;
                pos += 8 + size + (size & 1);
            }
            return clip;
        }
    }
}
