// Playback in the studio: loaded tracks play through their channels to the output once the
// engine's source runs; pause, stop and rewind; the demo and no-audio branches.
using System;
using System.IO;
using System.Linq;
using EngineHost;
using UnityEngine;
using Xunit;
using static TestStudio;

public class StudioPlaybackTests
{
    /// <summary>
    /// With amplitudes of 0.3 and 0.2, the sum A + B stays within ±0.5, well inside the 16-bit
    /// range of the output file.
    /// </summary>
    static float A(int i) => 0.3f * MathF.Sin(i * 0.05f);
    static float B(int i) => 0.2f * MathF.Sin(i * 0.013f);

    /// <summary>As a user: loads two tracks into slots 0 and 1, turns the master volume up, switches
    /// channels 1 and 2 to the Mix bus and monitors Mix.</summary>
    static DynAudioManager Ready(string dir)
    {
        Answer(Wav(dir + "/a.wav", 48000, A), Wav(dir + "/b.wav", 48000, B));
        Run("call AudioFileDisplay AudioFileDisplay.LoadFile 0", "frames 15", "call AudioFileDisplay AudioFileDisplay.LoadFile 1", "frames 15");
        // The master volume knob is turned up by 600 pixels, which brings masterVolGain to 1.
        Turn("MSTparam_MasterVolume", 600);
        Click("chParam1_Mix_Button");
        Click("chParam2_Mix_Button");
        Click("MonitorSelectParam_button_Mix");
        return DynAudioManager.Instance;
    }

    [Fact]
    public void PlayCarriesTheTracksThroughTheirChannelsToTheOutput()
    {
        string dir = Load();
        var player = Ready(dir);
        Assert.Equal(1f, player.masterVolGain, 3);
        // From here the host records the output into out.wav, until StopWav.
        Host.StartWav(dir + "/out.wav");
        Run("key space");
        // Time runs to just before 15 s, so the check below sees the player not yet started.
        Host.RunSeconds(14.9f - Time.time);
        Assert.Equal(0, player.readerIndex);         // the engine's source starts 15 s after load
        UntilPlaying();
        Run("frames 10");
        Host.StopWav();
        var wav = File.ReadAllBytes(dir + "/out.wav");
        // The header is 44 bytes and each stereo 16-bit frame is 4 bytes. The last `played` frames
        // are the playback, so `start` is its first frame. For example, 6000 frames with 4000
        // played gives start = 2000.
        int played = player.readerIndex, start = (wav.Length - 44) / 4 - played;
        float Out(int frame, int channel) => BitConverter.ToInt16(wav, 44 + frame * 4 + channel * 2) / 32767f;
        // The frame just before playback began is silent.
        Assert.Equal(0f, Out(start - 1, 0));
        // Every 31st frame is checked. Each must equal A + B within 1e-3, with the same value on
        // both channels.
        for (int f = 0; f < played; f += 31)
        {
            Assert.InRange(Out(start + f, 0) - (A(f) + B(f)), -1e-3f, 1e-3f);
            Assert.Equal(Out(start + f, 0), Out(start + f, 1));
        }

        Run("key space");                            // pause: the position holds, nothing sounds
        int at = player.readerIndex;
        Run("frames 5");
        Assert.Equal(at, player.readerIndex);
        Assert.All(Host.LastOutput, x => Assert.Equal(0f, x));
        // The r key rewinds to 0 while paused.
        Run("key r");
        Assert.Equal(0, player.readerIndex);
    }

    [Fact]
    public void TheButtonsPlayAndStopAndReturnRewinds()
    {
        var player = Ready(Load());
        Click("MSTparam_Button_Play");
        UntilPlaying();
        Assert.True(player.ReadyToPlay);
        Assert.Contains(Host.LastOutput, x => x != 0);
        Run("frames 3", "key return");
        // Return rewinds. The range allows the position to have moved a little past 0 since.
        Assert.InRange(player.readerIndex, 0, 1024);
        Run("frames 3");
        Click("MSTparam_Button_Stop");
        Assert.Equal(0, player.readerIndex);
        Assert.False(player.ReadyToPlay);
        Assert.False(player.masterPlayButton.GetComponent<ButtonInputController>().engaged);
        // Stop rewinds, clears ReadyToPlay and disengages both the play and stop buttons.
        Assert.False(player.masterStopButton.GetComponent<ButtonInputController>().engaged);
    }

    [Fact]
    public void InDemoPlayShowsTheDemoPanelAndNothingPlays()
    {
        var player = Ready(Load(subscribed: false));
        var demo = LicenseManager.Instance.demoObj;
        demo.SetActive(false);
        Click("MSTparam_Button_Play");
        Assert.True(demo.activeSelf);
        // In demo the play button does not engage, and space also only shows the panel.
        Assert.False(player.masterPlayButton.GetComponent<ButtonInputController>().engaged);
        demo.SetActive(false);
        Run("key space");
        Assert.True(demo.activeSelf);
        // Time is run well past the 15 s source start, and still nothing plays.
        Host.RunSeconds(17 - Time.time);
        Assert.Equal(0, player.readerIndex);
        Assert.All(Host.LastOutput, x => Assert.Equal(0f, x));
    }

    [Fact]
    public void WithNoAudioLoadedPlayShowsTheAlert()
    {
        Load();
        Run("call AudioFileDisplay AudioFileDisplay.ClearAll", "frames 15");
        var player = DynAudioManager.Instance;
        Assert.Equal(0, player.maxSampleSize);
        // Play is called directly, without the button, and with no audio it shows the alert
        // instead of starting.
        Run("call AudioManager DynAudioManager.Play", "frames 1");
        Assert.True(player.AlertPopup.activeSelf);
        Assert.False(player.ReadyToPlay);
        Assert.False(player.masterPlayButton.GetComponent<ButtonInputController>().engaged);
    }

    [Fact]
    public void PlaybackLoops5000SamplesBeforeTheEndOfTheLastTrack()
    {
        Load();                                      // the blank tracks: 240000 samples
        var player = DynAudioManager.Instance;
        Run("key space");
        while (player.readerIndex < 234000 && Time.time < 30) Host.Frame();
        Run("frames 1");
        // The loop stops once the position is 6000 samples from the 240000-sample end. One more
        // frame must cross the 5000-sample mark and wrap back near 0.
        Assert.InRange(player.readerIndex, 0, 1024);
    }
}
