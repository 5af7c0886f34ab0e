// Stand-in for Unity's AudioClip: the sound's samples as interleaved floats. Not Unity.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal float[] data = new float[0];

        /// <summary>Frames per channel.</summary>
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples < 0 || channels < 1 || frequency < 1)
                throw new ArgumentException("AudioClip.Create: bad length, channels or frequency");
            var clip = new AudioClip { samples = lengthSamples, channels = channels, frequency = frequency };
            clip.data = new float[(long)lengthSamples * channels];
            clip.name = name;
            return clip;
        }

        /// <summary>Copies interleaved samples from frame offsetSamples into data, as many as both hold.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            if (start < 0 || start > this.data.Length) return false;
            Array.Copy(this.data, start, data, 0, Math.Min(data.Length, this.data.Length - start));
            return true;
        }

        /// <summary>Copies interleaved samples from data into the clip from frame offsetSamples, as many as fit.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            if (start < 0 || start > this.data.Length) return false;
            Array.Copy(data, 0, this.data, start, Math.Min(data.Length, this.data.Length - start));
            return true;
        }
    }
}
