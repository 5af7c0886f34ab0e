// The studio's audio files: loading into the player's slots (one file, a folder, a restored
// preset), clearing, the file panel; the formats, cancelled dialogs, errors and the demo.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestStudio;

public class StudioAudioFileTests
{
    /// <summary>
    /// The display is looked up again on each use, so after a reload it resolves to the new scene's
    /// instance.
    /// </summary>
    static AudioFileDisplay Files => GameObject.Find("AudioFileDisplay").GetComponent<AudioFileDisplay>();
    /// <summary>
    /// Slot labels are the children of LabelParent in slot order.
    /// </summary>
    static string Label(int slot) => Files.LabelParent.transform.GetChild(slot).GetComponent<UnityEngine.UI.Text>().text;
    static AudioClip Clip(int slot) => DynAudioManager.Instance.audioclips[slot];

    [Fact]
    public void FilesAndFoldersFillTheSlotsAndClearing()
    {
        string dir = Load();
        string folder = Directory.CreateDirectory(Path.Combine(dir, "song")).FullName;
        // This is a square wave that flips between +0.5 and -0.5 every 50 samples. 24000 samples
        // at 48 kHz is half a second.
        Wav(folder + "/kick.wav", 24000, i => i % 100 < 50 ? 0.5f : -0.5f);
        Wav(folder + "/snare.wav", 24000, i => 0.25f);
        File.WriteAllText(folder + "/notes.txt", "not audio");
        File.WriteAllText(folder + "/._kick.wav", "");                  // hidden: skipped
        // The answers are used in order: the folder for SelectFolder, then bass.wav (12000
        // samples) for LoadFile 2.
        Answer(folder, Wav(dir + "/bass.wav", 12000, i => 0.1f));
        // All slots are cleared first, so the folder's two files fill slots 0 and 1.
        Run("call AudioFileDisplay AudioFileDisplay.ClearAll", "frames 15");
        Run("call AudioFileDisplay AudioFileDisplay.SelectFolder", "frames 15");
        // The labels are sorted before comparing, so the order in which the folder lists its files
        // does not matter.
        Assert.Equal(new[] { "kick", "snare" }, new[] { Label(0), Label(1) }.OrderBy(x => x));
        Assert.Equal(24000, Clip(0).samples);
        Assert.Equal(24000, DynAudioManager.Instance.maxSampleSize);   // the player took the new audio
        int kick = Label(0) == "kick" ? 0 : 1;
        Assert.Contains(Files.Spectograms[kick].overrideSprite.texture.GetPixels32(), p => p.r == 0 && p.g == 0 && p.b == 0);
        // pmFiles keeps each file's full path as the folder answer and the file name join it.
        Assert.Equal(folder + "/kick.wav", Files.pmFiles[kick]);

        // The 15 frames after each call give the load time to finish before anything is checked.
        Run("call AudioFileDisplay AudioFileDisplay.LoadFile 2", "frames 15");
        Assert.Equal("bass", Label(2));
        Assert.Equal(24000, DynAudioManager.Instance.maxSampleSize);   // the longest clip's
        Run("call AudioFileDisplay AudioFileDisplay.ClearSlot 0", "frames 15");
        Assert.Null(Clip(0));
        Assert.Equal("Empty", Label(0));
        // Clearing a slot removes its clip, labels it "Empty" and swaps its spectrogram for
        // clearSprite.
        Assert.Same(Files.clearSprite, Files.Spectograms[0].overrideSprite);

        Run("call AudioFileDisplay AudioFileDisplay.TriggerDisplay");
        Assert.True(Files.displayPanel.activeSelf);
        Run("call AudioFileDisplay AudioFileDisplay.TriggerDisplay");
        Assert.False(Files.displayPanel.activeSelf);
        // TriggerDisplay toggles the panel, while CloseDisplay hides it whatever its state.
        Run("call AudioFileDisplay AudioFileDisplay.TriggerDisplay", "call AudioFileDisplay AudioFileDisplay.CloseDisplay");
        Assert.False(Files.displayPanel.activeSelf);
    }

    [Fact]
    public void Mp3AndOggLoadAtTheOutputRate()
    {
        string dir = Load();
        // MPEG-1 layer III, 128 kbit/s, 44.1 kHz, mono: 40 silent frames of 417 bytes, 1152 samples each.
        var mp3 = new byte[40 * 417];
        for (int f = 0; f < 40; f++) new byte[] { 0xFF, 0xFB, 0x90, 0xC0 }.CopyTo(mp3, f * 417);
        File.WriteAllBytes(dir + "/silence.mp3", mp3);
        // The sox tool must be on the path, because Process.Start throws when the program cannot
        // be found.
        Process.Start("sox", "-n -r 44100 -c 1 " + dir + "/tone.ogg synth 0.5 sine 440").WaitForExit();
        Answer(dir + "/silence.mp3", dir + "/tone.ogg");
        Run("call AudioFileDisplay AudioFileDisplay.LoadFile 0", "frames 15", "call AudioFileDisplay AudioFileDisplay.LoadFile 1", "frames 15");
        Assert.Equal(new[] { "silence", "tone" }, new[] { Label(0), Label(1) });
        // Both clips come out at 48000 Hz even though they were made at 44.1 kHz.
        Assert.Equal(48000, Clip(0).frequency);
        Assert.InRange(Clip(0).samples, 40000, 50200);    // 46080 at 44.1 kHz, less the decoder's start
        Assert.Equal(48000, Clip(1).frequency);
        // Half a second at 48 kHz is 24000 samples, and the range allows 100 either way.
        Assert.InRange(Clip(1).samples, 23900, 24100);
        var tone = new float[Clip(1).samples];
        Clip(1).GetData(tone, 0);
        Assert.InRange(tone.Max(), 0.3f, 1f);
        for (int i = 1; i < tone.Length; i++) Assert.InRange(tone[i] - tone[i - 1], -0.1f, 0.1f);   // no silent slots
    }

    [Fact]
    public void ACancelledDialogOrAnUnsupportedFileLoadsNothing()
    {
        string dir = Load();
        File.WriteAllText(dir + "/notes.txt", "not audio");
        var before = Clip(0);
        // The two empty answers act as cancelled dialogs for LoadFile and SelectFolder. The third
        // answer goes to the next LoadFile.
        Answer("", "", dir + "/notes.txt");
        // A cancelled dialog writes nothing to standard error and leaves no loading panel up.
        Assert.Equal("", Errors(() => Run("call AudioFileDisplay AudioFileDisplay.LoadFile 0", "call AudioFileDisplay AudioFileDisplay.SelectFolder", "frames 15")));
        Assert.False(Files.loadingPanel.activeSelf);
        Assert.Contains("Unsupported format", Errors(() => Run("call AudioFileDisplay AudioFileDisplay.LoadFile 0", "frames 15")));
        Assert.Same(before, Clip(0));
        // A failed load keeps the slot's earlier clip and its starting label.
        Assert.Equal("Track 1", Label(0));
    }

    [Fact]
    public void InDemoLoadingShowsTheDemoPanelAndOpensNoDialog()
    {
        Load(subscribed: false);
        var demo = LicenseManager.Instance.demoObj;
        foreach (var call in new[] { "LoadFile 0", "SelectFolder" })
        {
            demo.SetActive(false);
            // An answer is queued each time round. Reading it back below proves that no dialog
            // consumed it.
            Answer("/nowhere/a.wav");
            Run("call AudioFileDisplay AudioFileDisplay." + call, "frames 15");
            Assert.True(demo.activeSelf);
            Assert.Equal("/nowhere/a.wav", Console.In.ReadLine());
            Assert.Equal("Track 1", Label(0));
        }
    }

    [Fact]
    public void OnlyAFileAddressLosesItsPrefix()
    {
        string dir = Load();
        string spaced = Wav(dir + "/my take.wav", 4800, i => 0.2f);
        // The answer is a file address with its space encoded. The load strips the prefix and
        // decodes the space, so pmFiles holds the plain path.
        Answer("file://" + spaced.Replace(" ", "%20"));
        Run("call AudioFileDisplay AudioFileDisplay.LoadFile 3", "frames 15");
        Assert.Equal("my take", Label(3));
        Assert.Equal(spaced, Files.pmFiles[3]);

        // A restored preset hands over plain paths: its first slot keeps its whole path.
        Files.LoadFromPM(new[] { Wav(dir + "/one.wav", 4800, i => 0.1f), Wav(dir + "/two.wav", 4800, i => 0.1f) });
        Run("frames 15");
        Assert.Equal(new[] { "one", "two" }, new[] { Label(0), Label(1) });
        // The first slot's clip is the whole 4800-sample file.
        Assert.Equal(4800, Clip(0).samples);
    }
}
