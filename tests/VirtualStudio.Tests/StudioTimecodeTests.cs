// The studio's timecode: TimeDisplay shows the play position and moves its slider, dragging the
// handle seeks on release, and its keys work only on the UI display.
using System;
using EngineHost;
using UnityEngine;
using Xunit;
using static TestStudio;

public class StudioTimecodeTests
{
    static TimeDisplay Display => GameObject.Find("TimeDisplay").GetComponent<TimeDisplay>();
    static float Slider => Display.TimecodeSlider.GetComponent<UnityEngine.UI.Slider>().value;

    [Fact]
    public void TheTimecodeFollowsThePlayPositionAndDraggingTheHandleSeeks()
    {
        Load();
        var player = DynAudioManager.Instance;     // the blank tracks: 5 s, 240000 samples
        Run("key space");
        Host.RunSeconds(16.5f - Time.time);
        Run("key space");                          // pause where it is
        // By 16.5 s about 1.5 s have played, so the whole-seconds part is 1.
        var at = TimeSpan.FromSeconds(player.readerIndex / 48000f);
        Assert.Equal(1, at.Seconds);
        // The text shows hours, minutes, seconds and milliseconds, each without padding.
        Assert.Equal("0:0:1:" + at.Milliseconds, Display.timecodeText.text);
        // The slider's value is the position over the 240000 samples.
        Assert.Equal(player.readerIndex / 240000f, Slider, 4);

        // Pressing the handle and then setting the value updates the text to 2.5 s. The play
        // position stays where it was until release.
        Run("point Handle", "press", "call \"Timecode Slider\" Slider.set_value 0.5");
        Assert.Equal("0:0:2:500", Display.timecodeText.text);
        Assert.Equal(0.5f, Slider);
        Assert.Equal(at, TimeSpan.FromSeconds(player.readerIndex / 48000f));
        Run("release");
        // On release the player seeks to 0.5 × 240000 = 120000.
        Assert.Equal(120000, player.readerIndex);
        Run("frames 1");
        Assert.Equal("0:0:2:500", Display.timecodeText.text);
    }

    [Fact]
    public void SpaceAndReturnWorkOnlyOnTheUIDisplay()
    {
        Load();
        var player = DynAudioManager.Instance;
        // With isUI off, the display ignores space and return.
        Display.isUI = false;
        Run("key space");
        Assert.False(player.ReadyToPlay);
        Display.isUI = true;
        Run("key space");
        Assert.True(player.ReadyToPlay);
        Host.RunSeconds(16 - Time.time);
        Display.isUI = false;
        Run("key return");
        Assert.NotEqual(0, player.readerIndex);
        Display.isUI = true;
        Run("key return");
        Assert.InRange(player.readerIndex, 0, 1024);
    }
}
