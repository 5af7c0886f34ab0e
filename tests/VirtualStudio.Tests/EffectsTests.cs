// The studio's standalone scripts where their callbacks run: the mic and its low cut (MicInput,
// Filter), the tape machine's reels, the sample player, the cables' GPU lines, the SoX converter
// and the native-code check.
using System;
using System.IO;
using System.Linq;
using EngineHost;
using UnityEngine;
using Xunit;
using static TestStudio;

public class EffectsTests
{
    /// <summary>
    /// Squares every sample of the block, both interleaved sides alike, so one tone on both sides
    /// gives the same RMS as either side.
    /// </summary>
    static float Rms(float[] block) => MathF.Sqrt(block.Sum(x => x * x) / block.Length);

    [Fact]
    public void TriggerMicStartsAndStopsTheMicsSourceThroughItsLowCut()
    {
        Load();
        var mic = Host.FindAny("Mic #1").GetComponent<AudioSource>();
        // Before TriggerMic the output is all zeros.
        Assert.All(Host.LastOutput, x => Assert.Equal(0f, x));
        Run("call \"Mic #1\" MicInput.TriggerMic 1", "frames 10");
        Assert.True(mic.enabled && mic.isPlaying);
        // 0.2 of 50 Hz hum under a 0.1 tone at 1 kHz: the low cut leaves about the tone alone.
        Assert.InRange(Rms(Host.LastOutput), 0.07f, 0.085f);
        // The mic is heard equally on both sides.
        Assert.Equal(Host.LastOutput[0], Host.LastOutput[1]);
        // TriggerMic 0 disables the source, and one frame later the output is all zeros again.
        Run("call \"Mic #1\" MicInput.TriggerMic 0", "frames 1");
        Assert.False(mic.enabled);
        Assert.All(Host.LastOutput, x => Assert.Equal(0f, x));
    }

    [Fact]
    public void TheFilterPassesLowsWhenLowPassAndEverythingWithoutOldEQ()
    {
        Load();
        var filter = Host.FindAny("Mic #1").GetComponent<Filter>();
        // isLowPass flips the filter to keep the hum and drop the tone: 0.2 / √2 ≈ 0.141.
        filter.isLowPass = true;
        Run("call \"Mic #1\" MicInput.TriggerMic 1", "frames 10");
        Assert.InRange(Rms(Host.LastOutput), 0.13f, 0.15f);            // the hum without the tone: 0.2 / sqrt 2
        // With oldEQ off the filter passes the signal unchanged.
        filter.oldEQ = false;
        Run("frames 1");
        // timeSamples minus 1024 is the source position of the block's first frame; at 48000
        // frames a second sin(π n / 480) is 50 Hz and sin(π n / 24) is 1 kHz.
        int at = Host.FindAny("Mic #1").GetComponent<AudioSource>().timeSamples - 1024;
        for (int f = 0; f < 1024; f += 7)                               // both, untouched
            Assert.InRange(Host.LastOutput[2 * f] - (0.2f * MathF.Sin(MathF.PI * (at + f) / 480) + 0.1f * MathF.Sin(MathF.PI * (at + f) / 24)), -1e-4f, 1e-4f);
    }

    [Fact]
    public void TheTapeReelsTurnAndStopWhileTheMouseIsHeldInTheStudio()
    {
        Load();
        var reel = Host.FindAny("Tape Reel L").transform;
        float Angle() => reel.localEulerAngles.y;
        float a = Angle();
        Run("frames 1");
        // 180 degrees a second; adding 360 before the remainder keeps the step positive across the
        // wrap.
        Assert.Equal(180 * Time.deltaTime, (Angle() - a + 360) % 360, 3);
        // While the button is held the angle stays put; one frame after release it moves again.
        Run("point none", "press", "frames 5");
        a = Angle();
        Run("frames 5");
        Assert.Equal(a, Angle());
        Run("release", "frames 1");
        Assert.NotEqual(a, Angle());
    }

    [Fact]
    public void TheSamplePlayersButtonOpensAFileThatPlaysThroughItsSource()
    {
        string dir = Load();
        Answer(Wav(dir + "/sample.wav", 4800, i => 0.5f * MathF.Sin(i * 0.02f), i => -0.25f));
        Run("point \"Sample Player\"", "press", "release");
        var player = Host.FindAny("Sample Player").GetComponent<CanvasSampleOpenFileText>();
        // readerIndex counts file samples: 2048 after one 1024-frame stereo block, 9600 = 4800 × 2
        // at the end, 1024 after one mono block.
        Assert.Equal(2048, player.readerIndex);         // loaded and one block played: the left channel
        for (int f = 0; f < 1024; f += 13)
        {
            Assert.InRange(Host.LastOutput[2 * f] - 0.5f * MathF.Sin(f * 0.02f), -1e-4f, 1e-4f);
            // The right output stays 0 although the file's right side holds -0.25.
            Assert.Equal(0f, Host.LastOutput[2 * f + 1]);
        }
        Run("frames 5");
        Assert.Equal(9600, player.readerIndex);         // to the file's last frame
        Assert.All(Host.LastOutput, x => Assert.Equal(0f, x));
        Answer(Wav(dir + "/mono.wav", 4800, i => 0.5f * MathF.Sin(i * 0.02f)));
        Run("point \"Sample Player\"", "press", "release");
        Assert.Equal(1024, player.readerIndex);         // from its start, a frame of the clip a frame
        Assert.InRange(Host.LastOutput[2 * 1023] - 0.5f * MathF.Sin(1023 * 0.02f), -1e-4f, 1e-4f);
    }

    [Fact]
    public void APatchCablesGpuLineFollowsItsLineRenderer()
    {
        Load();
        Run("wait 6");                       // the patchbay makes its points one a frame
        Run("call Patchbay_CamTrigger Patchbay_Logic.PatchpointConnect Patchpoint-1 Patchpoint-25", "frames 1");
        var cable = Host.FindAny("Patch Cable");
        var points = new Vector3[2];
        cable.GetComponent<LineRenderer>().GetPositions(points);
        Assert.NotEqual(points[0], points[1]);
        // The text after " = " must equal the LineRenderer's two points written as an array.
        Assert.Equal("[" + string.Join(", ", points) + "]", Commands.Show(cable, "gpuLine.pl.positions").Split(" = ")[1]);
    }

    [Fact]
    public void ShellCmdConvertsAStereoWavToA441kHzMonoWavAndAMonoOneTo441kHz()
    {
        string dir = Load();
        string stereo = Wav(dir + "/stereo.wav", 48000, i => 0.4f, i => 0.2f);
        string mono = Wav(dir + "/mono.wav", 48000, i => 0.1f);
        // The process ID in the names keeps converted files apart between runs.
        string id = Environment.ProcessId.ToString();
        var typed = new StringWriter();
        var stdout = Console.Out;
        // Output is captured around the call to find the converted path it prints.
        Console.SetOut(typed);
        try { Run($"call ShellCmd ShellCmd.ExecuteCommand {stereo} {id}1"); }
        finally { Console.SetOut(stdout); }
        var shell = Host.FindAny("ShellCmd").GetComponent<ShellCmd>();
        Assert.True(shell.isStereo);
        string converted = Application.temporaryCachePath + "/converted/channel_" + id + "1.wav";
        Assert.Contains(converted, typed.ToString().Split('\n').Select(l => l.Trim()));   // the path it yields
        byte[] wav = File.ReadAllBytes(converted);
        // Canonical WAV header: channel count at byte 22, sample rate at byte 24.
        Assert.Equal(1, BitConverter.ToInt16(wav, 22));          // channels
        Assert.Equal(44100, BitConverter.ToInt32(wav, 24));      // rate
        // wav.Length / 4 * 2 is an even offset near the middle, read as one 16-bit sample and
        // scaled by 32768.
        Assert.InRange(BitConverter.ToInt16(wav, wav.Length / 4 * 2) / 32768f, 0.29f, 0.31f);   // (0.4 + 0.2) / 2

        // A mono input sets isStereo false and still comes out as 44.1 kHz mono.
        Run($"call ShellCmd ShellCmd.ExecuteCommand {mono} {id}2");
        Assert.False(shell.isStereo);
        wav = File.ReadAllBytes(Application.temporaryCachePath + "/converted/channel_" + id + "2.wav");
        Assert.Equal(1, BitConverter.ToInt16(wav, 22));
        Assert.Equal(44100, BitConverter.ToInt32(wav, 24));
    }

    [Fact]
    public void CallNativeCodeLogsTheNativeNumberAndASumAtStartAndDrawsItsLabel()
    {
        var log = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        // Load runs inside the capture because the lines checked are logged while the scene
        // starts.
        try { Load(); }
        finally { Console.SetOut(stdout); }
        Assert.Contains("Pring a number 5", log.ToString());
        Assert.Contains("Gain a number 3", log.ToString());
        Assert.Contains("adding 5", Host.GuiLabels);
    }
}
