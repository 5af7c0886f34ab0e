// Stand-in for Unity's AudioSource, AudioSettings and FFTWindow. Not Unity: no audio hardware; a
// playing source renders its clip into the frame's audio block (see AudioOutput.cs).
using System;

namespace UnityEngine
{
    public static class AudioSettings
    {
        public static int outputSampleRate => Time.SampleRate;
    }

    public enum FFTWindow { Rectangular, BlackmanHarris }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        /// <summary>True from Play/PlayDelayed until Stop or the end of a clip that does not loop.</summary>
        public bool isPlaying { get; private set; }
        /// <summary>Playback position in the clip, in frames.</summary>
        public int timeSamples { get => (int)position; set => position = Math.Max(0, value); }

        double position;          // in clip frames
        long startFrame;          // output frame at which playback begins (PlayDelayed)
        internal float[] lastBlock;
        internal long lastBlockStep;

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            isPlaying = true;
            startFrame = EngineHost.Host.AudioFramesDone + (long)Math.Max(0, Math.Round(delay * AudioSettings.outputSampleRate));
        }

        public void Stop() { isPlaying = false; position = 0; }

        /// <summary>True when the source sounds in the block that starts at output frame blockStart.</summary>
        internal bool Sounds(long blockStart) => enabled && isPlaying && startFrame < blockStart + Time.BlockFrames;

        /// <summary>Adds this block of the clip (stereo) into block.</summary>
        internal void Render(float[] block, long blockStart)
        {
            if (clip == null) return;
            int frames = block.Length / 2, ch = clip.channels, len = clip.samples;
            double step = (double)clip.frequency / AudioSettings.outputSampleRate;
            for (int f = (int)Math.Max(0, startFrame - blockStart); f < frames; f++)
            {
                if (position >= len)
                {
                    if (!loop || len == 0) { Stop(); return; }
                    position -= len;
                }
                int i = (int)position * ch;
                float l = clip.data[i], r = ch > 1 ? clip.data[i + 1] : l;
                block[2 * f] += l;
                block[2 * f + 1] += r;
                position += step;
            }
        }

        /// <summary>Magnitude spectrum of one channel of the last block this source rendered (zeros if
        /// it did not sound in the last audio step): samples.Length bins from a window of twice that
        /// many frames, scaled so a sine of amplitude A shows about A in its bin.</summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            Array.Clear(samples);
            int n = samples.Length * 2;
            if (samples.Length < 1 || (n & (n - 1)) != 0)
                throw new ArgumentException("GetSpectrumData: the array length must be a power of two");
            var block = lastBlock;
            if (block == null || lastBlockStep != EngineHost.Host.AudioSteps) return;
            int frames = block.Length / 2, count = Math.Min(n, frames), first = frames - count;
            var re = new double[n];
            var im = new double[n];
            double wsum = 0;
            for (int i = 0; i < count; i++)
            {
                double w = Window(window, i, count);
                wsum += w;
                re[i] = block[2 * (first + i) + Math.Clamp(channel, 0, 1)] * w;
            }
            Fft(re, im);
            for (int k = 0; k < samples.Length; k++)
                samples[k] = (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) * 2 / wsum);
        }

        static double Window(FFTWindow window, int i, int count)
        {
            if (window == FFTWindow.Rectangular || count < 2) return 1;
            double x = 2 * Math.PI * i / (count - 1);
            return 0.35875 - 0.48829 * Math.Cos(x) + 0.14128 * Math.Cos(2 * x) - 0.01168 * Math.Cos(3 * x);
        }

        // In-place radix-2 FFT; the length is a power of two.
        static void Fft(double[] re, double[] im)
        {
            int n = re.Length;
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1) j ^= bit;
                j ^= bit;
                if (i < j) { (re[i], re[j]) = (re[j], re[i]); (im[i], im[j]) = (im[j], im[i]); }
            }
            for (int len = 2; len <= n; len <<= 1)
            {
                double a = -2 * Math.PI / len;
                for (int i = 0; i < n; i += len)
                    for (int k = 0; k < len / 2; k++)
                    {
                        double c = Math.Cos(a * k), s = Math.Sin(a * k);
                        int u = i + k, v = u + len / 2;
                        double tr = re[v] * c - im[v] * s, ti = re[v] * s + im[v] * c;
                        re[v] = re[u] - tr; im[v] = im[u] - ti;
                        re[u] += tr; im[u] += ti;
                    }
            }
        }
    }
}
