// Stand-in for Unity's audio file import: AudioType, and decoding of WAV (its own reader), MP3 (handed
// to the NLayer package) and Ogg Vorbis (handed to NVorbis) into an AudioClip. Not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Only four of Unity's AudioType values exist here; Unity's enum has more, such as AIFF and
    /// MOD, which this decoder cannot read.
    /// </summary>
    public enum AudioType { UNKNOWN, MPEG, OGGVORBIS, WAV }

    internal static class AudioDecoder
    {
        /// <summary>Decodes a whole file; UNKNOWN picks the format from the content. Throws on a file
        /// it cannot read.</summary>
        internal static AudioClip Decode(byte[] file, AudioType type, string name)
        {
            if (type == AudioType.UNKNOWN) type = Sniff(file);
            switch (type)
            {
                case AudioType.WAV: return Wav(file, name);
                case AudioType.MPEG:
                    using (var mp3 = new NLayer.MpegFile(new MemoryStream(file)))
                        return Collect(name, mp3.Channels, mp3.SampleRate, (b, n) => mp3.ReadSamples(b, 0, n));
                case AudioType.OGGVORBIS:
                    using (var ogg = new NVorbis.VorbisReader(new MemoryStream(file), true))
                        return Collect(name, ogg.Channels, ogg.SampleRate, (b, n) => ogg.ReadSamples(b, 0, n));
                default: throw new InvalidDataException("unsupported audio format");
            }
        }

        static AudioType Sniff(byte[] f)
        {
            string head = Encoding.ASCII.GetString(f, 0, Math.Min(12, f.Length));
            if (head.StartsWith("RIFF") && head.Length == 12 && head.Substring(8) == "WAVE") return AudioType.WAV;
            if (head.StartsWith("OggS")) return AudioType.OGGVORBIS;
            if (head.StartsWith("ID3") || (f.Length > 1 && f[0] == 0xFF && (f[1] & 0xE0) == 0xE0)) return AudioType.MPEG;
            return AudioType.UNKNOWN;
        }

        // Reads interleaved floats from a decoder until it runs dry.
        static AudioClip Collect(string name, int channels, int rate, Func<float[], int, int> read)
        {
            var all = new List<float>();
            var buf = new float[4096 * channels];
            int got;
            while ((got = read(buf, buf.Length)) > 0)
                all.AddRange(new ArraySegment<float>(buf, 0, got));
            if (all.Count < channels) throw new InvalidDataException("no audio decoded");
            return Make(name, all.ToArray(), channels, rate);
        }

        static AudioClip Make(string name, float[] data, int channels, int rate)
        {
            var clip = AudioClip.Create(name, data.Length / channels, channels, rate, false);
            clip.SetData(data, 0);
            return clip;
        }

        // RIFF WAVE: PCM 8/16/24/32-bit or 32-bit float (plain or WAVE_FORMAT_EXTENSIBLE).
        static AudioClip Wav(byte[] f, string name)
        {
            if (Sniff(f) != AudioType.WAV) throw new InvalidDataException("not a WAV file");
            int format = 0, channels = 0, rate = 0, bits = 0;
            for (int pos = 12; pos + 8 <= f.Length;)
            {
                string id = Encoding.ASCII.GetString(f, pos, 4);
                long size = BitConverter.ToUInt32(f, pos + 4);
                int body = pos + 8;
                if (id == "fmt " && size >= 16 && body + 16 <= f.Length)
                {
                    format = BitConverter.ToUInt16(f, body);
                    channels = BitConverter.ToUInt16(f, body + 2);
                    rate = BitConverter.ToInt32(f, body + 4);
                    bits = BitConverter.ToUInt16(f, body + 14);
                    if (format == 0xFFFE && size >= 26 && body + 26 <= f.Length) format = BitConverter.ToUInt16(f, body + 24);
                }
                else if (id == "data")
                {
                    if (channels < 1 || rate < 1) throw new InvalidDataException("WAV data before its format");
                    int bytes = bits / 8, frame = bytes * channels;
                    bool ok = (format == 1 && bytes >= 1 && bytes <= 4 && bits % 8 == 0) || (format == 3 && bits == 32);
                    if (!ok) throw new InvalidDataException($"unsupported WAV encoding (format {format}, {bits} bits)");
                    long frames = Math.Min(size, f.Length - body) / frame;
                    var data = new float[frames * channels];
                    for (long i = 0; i < data.Length; i++)
                    {
                        int p = body + (int)i * bytes;
                        data[i] = format == 3 ? BitConverter.ToSingle(f, p)
                            : bytes == 1 ? (f[p] - 128) / 128f
                            : bytes == 2 ? BitConverter.ToInt16(f, p) / 32768f
                            : bytes == 3 ? ((f[p] | f[p + 1] << 8 | (sbyte)f[p + 2] << 16)) / 8388608f
                            : BitConverter.ToInt32(f, p) / 2147483648f;
                    }
                    return Make(name, data, channels, rate);
                }
                pos = (int)Math.Min(int.MaxValue, body + size + (size & 1));
            }
            throw new InvalidDataException("WAV file without format or data");
        }
    }
}
