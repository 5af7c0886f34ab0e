// Outboard gear and effects on real audio, patched in as a user patches them: the compressors with
// their needles and level LEDs, the studio light, the effects' dry/wet through their probes with the
// reverbs' own DSP (Freeverb, SimpleVerb), the effects' knobs and power.
using System;
using System.IO;
using System.Linq;
using EngineHost;
using Rallenix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestStudio;

public class OutboardTests
{
    /// <summary>A track of 5 s (as long as the scene's blank ones) in slot 0, master volume up, Mix
    /// monitored, playing.</summary>
    static DynAudioManager Playing(string dir, Func<int, float> track)
    {
        Answer(Wav(dir + "/track.wav", 240000, track));
        Run("call AudioFileDisplay AudioFileDisplay.LoadFile 0", "frames 15");
        Turn("MSTparam_MasterVolume", 600);
        Click("MonitorSelectParam_button_Mix");
        Run("key space");
        UntilPlaying();
        return DynAudioManager.Instance;
    }

    /// <summary>A cable between two patch points, as the patchbay's connect button makes it.</summary>
    static void Patch(int from, int to) => Run($"call Patchbay_CamTrigger Patchbay_Logic.PatchpointConnect Patchpoint-{from} Patchpoint-{to}");

    /// <summary>Channel 1's aux 1 at unity into aux master 1, patched to a device's left input
    /// (row 7) and its left output (row 8) to stereo return 1 on the Mix; the channel itself is off
    /// the Mix.</summary>
    static void AuxThrough(int column)
    {
        Click("chParam1_Aux1_Button");
        Turn("chParam1_FXAgain", 230);
        Patch(141, 169 + column);
        Patch(193 + column, 161);
        Click("stRtn1Param_Mix_button");
    }

    static float Tilt(Compressor c) => Signed(c.GetComponent<VUmeter3D>().VUneedle.transform.localEulerAngles.x);
    static float Signed(float degrees) => degrees > 180 ? degrees - 360 : degrees;

    [Fact]
    public void ACompressorOnAChannelInsertReducesALoudTrackItsNeedleShowsTheReductionAndItsLedTheLevel()
    {
        Func<int, float> loud = i => 0.9f * MathF.Sin(i * 0.05f);
        var player = Playing(Load(), loud);
        Click("chParam1_Mix_Button");
        Click("chParam1_InsIN_Button");
        Patch(49, 169);     // channel 1's insert send -> LA-2A 1 in
        Patch(193, 73);     // LA-2A 1 out -> channel 1's insert return
        Click("LA2AParam1_Power");
        Run("wait 1");
        var la2a = Host.FindAny("Device LA2A_1").GetComponent<Compressor>();
        var led = Host.FindAny("LA2A_1 LED").GetComponent<Image>();
        Assert.InRange(Host.LastOutput.Max(), 0.4f, 0.75f);
        float reduction = la2a.MAX_gainReduction;
        Run("frames 1");
        Assert.Equal(-75 * reduction * 0.95f, Tilt(la2a), 3);
        Assert.InRange(Tilt(la2a), -35, -10);
        Assert.InRange(led.fillAmount, 0.4f, 0.75f);

        Click("LA2AParam1_Power");  // off: the track passes untouched, the needle rests, the LED goes dark
        int r0 = player.readerIndex - 1024;
        for (int f = 0; f < 1024; f += 17) Assert.InRange(Host.LastOutput[2 * f] - loud(r0 + f), -1e-3f, 1e-3f);
        Assert.Equal(0, Tilt(la2a), 3);
        Assert.Equal(0, led.fillAmount);
    }

    [Fact]
    public void InATypedSessionTheStudioLightMovesWhileATrackPlays()
    {
        // A 2 Hz swell on the Mix: the light follows what the monitors play.
        Playing(Load(), i => 0.9f * MathF.Sin(i * 0.05f) * (0.6f + 0.4f * MathF.Sin(i * MathF.PI / 12000)));
        Click("chParam1_Mix_Button");
        var typed = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(typed);
        try
        {
            for (int n = 0; n < 12; n++) Run("frames 4", "show \"Studio Light\" Light.intensity");
            Run("key space", "frames 2", "show \"Studio Light\" Light.intensity");
        }
        finally { Console.SetOut(stdout); }
        var light = typed.ToString().Split('\n').Where(l => l.StartsWith("Studio Light ")).Select(l => float.Parse(l.Substring(l.IndexOf(" = ") + 3).Trim(), System.Globalization.CultureInfo.InvariantCulture)).ToList();
        Assert.All(light.Take(12), x => Assert.InRange(x, 0.05f, 10));
        Assert.True(light.Take(12).Max() > 1.5f * light.Take(12).Min(), "the light follows the swell");
        Assert.Equal(0, light[12]);          // paused: the light goes out
    }

    [Fact]
    public void AReverbOnAnAuxSendBlendsItsFreeverbTailWithTheDrySignalAndItsKnobsSetItsFilter()
    {
        // A short burst each second, then silence: Freeverb's tail goes on after the dry signal ends.
        Playing(Load(), i => i % 48000 < 4800 ? 0.5f * MathF.Sin(i * 0.05f) : 0);
        AuxThrough(20);
        Click("ReverbParam1_Power");
        Turn("ReverbParam1_DryWet", 100);   // 50 + 10 steps of 6 degrees: 71 of 100
        Turn("ReverbParam1_Size", -60);
        Turn("ReverbParam1_Decay", 120);
        var reverb = Host.FindAny("Device Reverb_1").GetComponent<Reverb2>();
        var filter = reverb.GetComponentInChildren<AudioReverbFilter>();
        Assert.Equal(0.71f, reverb.DryWet, 3);
        Assert.Equal(-6400f, filter.room, 0);          // 36 of 100 on -10000..0 mB
        Assert.Equal(15.2f, filter.decayTime, 3);      // 76 of 100 on 0..20 s

        bool tail = false;
        for (int n = 0; n < 60; n++)
        {
            Run("frames 1");
            for (int c = 0; c < 2048; c += 2)
                Assert.InRange(Host.LastOutput[c] - (reverb.revIn.buffer[c] * 0.29f + reverb.revOut.buffer[c] * 0.71f), -1e-5f, 1e-5f);
            tail |= reverb.revIn.buffer.All(x => x == 0) && reverb.revOut.buffer.Any(x => Math.Abs(x) > 0.01f);
        }
        Assert.True(tail);
        Assert.True(reverb.revOut.buffer.All(x => Math.Abs(x) < 0.2f));  // the tail stays below the dry level

        Click("ReverbParam1_Power");        // off: the device sleeps and nothing comes back
        Assert.False(reverb.gameObject.activeSelf);
        Assert.All(Host.LastOutput, x => Assert.Equal(0f, x));
    }

    [Fact]
    public void TheSecondReverbsSimpleVerbRepeatsItsOutput20MsLaterAtHalfLevel()
    {
        Playing(Load(), i => 0.4f * MathF.Sin(i * 0.03f));
        AuxThrough(18);
        Click("ReverbParam2_Power");
        var reverb = Host.FindAny("Device Reverb_2").GetComponent<Reverb2>();
        Run("frames 1");
        var before = (float[])reverb.revOut.buffer.Clone();
        var sent = (float[])reverb.revIn.buffer.Clone();
        Run("frames 1");                    // the probe works on the block sent in the last frame
        int d = (int)(20 * 44.1f), n = sent.Length;
        var echo = before.Concat(reverb.revOut.buffer).ToArray();
        for (int i = 0; i < n; i++) Assert.InRange(echo[n + i] - (sent[i] + echo[n + i - d] * 0.5f), -1e-5f, 1e-5f);
        Assert.Contains(reverb.revOut.buffer, x => Math.Abs(x) > 0.3f);
    }

    [Fact]
    public void ADelayIntoAChorusBlendsEachReturnWithItsDrySignalAndTheirKnobsSetTheirFilters()
    {
        Playing(Load(), i => 0.5f * MathF.Sin(i * 0.02f));
        Click("chParam1_Aux1_Button");
        Turn("chParam1_FXAgain", 230);
        Patch(141, 185);    // aux master 1 -> delay 2 in (left)
        Patch(209, 191);    // delay 2 out -> chorus in
        Patch(215, 161);    // chorus out -> stereo return 1
        Click("stRtn1Param_Mix_button");
        Click("SDelayParam2_Power");
        Click("LmodParam1_Power");
        Turn("LmodParam1_Delay", 60);       // 63 of 100
        Turn("LmodParam1_Rate", -60);       // 36
        Turn("LmodParam1_Depth", 120);      // 76
        Turn("SDelayParam2_Delay", -120);   // 23
        Turn("SDelayParam2_Decay", 60);     // 63
        var delay = Host.FindAny("Device SDelay-2").GetComponent<AudioDelay>();
        var chorus = Host.FindAny("Device Lmod-1").GetComponent<Chorus>();
        var chorusFilter = chorus.GetComponentInChildren<AudioChorusFilter>();
        var echo = delay.GetComponentInChildren<AudioEchoFilter>();
        Assert.Equal(63.037f, chorusFilter.delay, 3);   // 0.1..100 ms
        Assert.Equal(7.2f, chorusFilter.rate, 3);       // 0..20 Hz
        Assert.Equal(0.76f, chorusFilter.depth, 3);
        Assert.Equal(1157.7f, echo.delay, 1);           // 10..5000 ms
        Assert.Equal(0.63f, echo.decayRatio, 3);

        // Dry/wet at 12 o'clock: each device passes half its input and half what its probes return.
        for (int c = 0; c < 2048; c += 2)
        {
            Assert.InRange(chorus.revIn.buffer[c] - 0.5f * (delay.revIn.buffer[c] + delay.revOut.buffer[c]), -1e-5f, 1e-5f);
            Assert.InRange(Host.LastOutput[c] - 0.5f * (chorus.revIn.buffer[c] + chorus.revOut.buffer[c]), -1e-5f, 1e-5f);
        }
        Assert.Contains(Host.LastOutput, x => Math.Abs(x) > 0.2f);
    }
}
