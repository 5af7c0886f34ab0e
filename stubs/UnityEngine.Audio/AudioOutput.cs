// The host's side of the engine stand-in's audio: the frame's audio step (sources, then
// OnAudioFilterRead chains, summed into one output block) and the WAV writer for that output.
// Not Unity API; Unity's audio engine plays this part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace EngineHost
{
    public static partial class Host
    {
        /// <summary>The last summed output block: 1024 stereo frames, interleaved (2048 floats).</summary>
        public static float[] LastOutput { get; private set; } = new float[Time.BlockFrames * 2];

        /// <summary>Output frames rendered so far, and audio steps run so far.</summary>
        internal static long AudioFramesDone, AudioSteps;

        static BinaryWriter wav;
        static bool exitHooked;
        static readonly Dictionary<Type, MethodInfo> filterMethods = new Dictionary<Type, MethodInfo>();

        [ModuleInitializer]
        internal static void HookAudio()
        {
            AudioStep = RenderAudio;
            OnReset += () => { AudioFramesDone = AudioSteps = 0; LastOutput = new float[Time.BlockFrames * 2]; };
        }

        /// <summary>Starts writing the summed output to a 16-bit stereo 48 kHz WAV file (replacing one
        /// already being written).</summary>
        public static void StartWav(string path)
        {
            StopWav();
            wav = new BinaryWriter(File.Create(path));
            wav.Write("RIFF"u8); wav.Write(0); wav.Write("WAVEfmt "u8);
            wav.Write(16); wav.Write((short)1); wav.Write((short)2);
            wav.Write(AudioSettings.outputSampleRate); wav.Write(AudioSettings.outputSampleRate * 4);
            wav.Write((short)4); wav.Write((short)16);
            wav.Write("data"u8); wav.Write(0);
            if (!exitHooked) { AppDomain.CurrentDomain.ProcessExit += (s, e) => StopWav(); exitHooked = true; }
        }

        /// <summary>Finishes the WAV file (sizes in its header) and closes it.</summary>
        public static void StopWav()
        {
            if (wav == null) return;
            long size = wav.BaseStream.Length;
            wav.Seek(4, SeekOrigin.Begin); wav.Write((int)(size - 8));
            wav.Seek(40, SeekOrigin.Begin); wav.Write((int)(size - 44));
            wav.Dispose();
            wav = null;
        }

        static void RenderAudio()
        {
            var mix = new float[Time.BlockFrames * 2];
            long start = AudioFramesDone;
            foreach (var go in ActiveObjects())
            {
                var components = new List<Component>(go.Components);
                var sources = new List<AudioSource>();
                foreach (var c in components)
                    if (c is AudioSource s && s.Sounds(start)) sources.Add(s);
                if (sources.Count == 0) continue;
                var block = new float[mix.Length];
                foreach (var s in sources) s.Render(block, start);
                foreach (var c in components)
                {
                    if (c is Behaviour b && !b.enabled) continue;
                    var m = FilterMethod(c.GetType());
                    if (m != null)
                        Guard(() => ((Action<float[], int>)m.CreateDelegate(typeof(Action<float[], int>), c))(block, 2));
                }
                foreach (var s in sources) { s.lastBlock = block; s.lastBlockStep = AudioSteps + 1; }
                for (int i = 0; i < mix.Length; i++) mix[i] += block[i];
            }
            AudioFramesDone += Time.BlockFrames;
            AudioSteps++;
            LastOutput = mix;
            if (wav != null)
                foreach (var x in mix) wav.Write((short)Math.Round(Math.Clamp(x, -1f, 1f) * 32767));
        }

        // OnAudioFilterRead(float[], int), public or not, declared on the type or a base type.
        static MethodInfo FilterMethod(Type type)
        {
            if (filterMethods.TryGetValue(type, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod("OnAudioFilterRead", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, new[] { typeof(float[]), typeof(int) }, null);
            return filterMethods[type] = m;
        }
    }
}
