// Shared by the studio tests: a fresh studio through the example's own builder, typed commands,
// a temp data folder, and small WAV files made in code.
using System;
using System.IO;
using EngineHost;

static class TestStudio
{
    /// <summary>Resets the engine, points the data folder at a new temp folder, loads the studio and
    /// runs its first frames (the scripts' Start, and the player's first fill of its 12 slots, which
    /// a load must not overlap); then sets the licence fields, as a granted login would for a
    /// subscribed account. Returns the temp folder.</summary>
    public static string Load(bool subscribed = true)
    {
        string dir = Path.Combine(Path.GetTempPath(), "studio-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("STUDIO_DATA_PATH", dir);
        Host.Reset();
        Scenes.RegisterAll();
        Host.LoadScene("NewRoom_Vive_12ch");
        Host.Frames(15);
        LicenseManager.Instance.isLoggedIn = subscribed;
        LicenseManager.Instance.isSubscribed = subscribed;
        return dir;
    }

    /// <summary>Runs typed commands; the lines after Answer feed the file dialogs.</summary>
    public static void Run(params string[] lines)
    {
        foreach (var line in lines) Commands.Run(line);
    }

    /// <summary>Runs steps; returns what they wrote to standard error.</summary>
    public static string Errors(Action steps)
    {
        var errors = new StringWriter();
        var stderr = Console.Error;
        Console.SetError(errors);
        try { steps(); }
        finally { Console.SetError(stderr); }
        return errors.ToString();
    }

    /// <summary>Feeds the next file dialogs these answers.</summary>
    public static void Answer(params string[] lines) => Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));

    /// <summary>Writes a 16-bit 48 kHz WAV whose frame i is sample(i), mono, or (sample(i), right(i))
    /// when right is given; returns its path.</summary>
    public static string Wav(string path, int count, Func<int, float> sample, Func<int, float> right = null)
    {
        short channels = (short)(right == null ? 1 : 2);
        using var w = new BinaryWriter(File.Create(path));
        w.Write("RIFF"u8); w.Write(36 + count * 2 * channels); w.Write("WAVEfmt "u8);
        w.Write(16); w.Write((short)1); w.Write(channels); w.Write(48000); w.Write(96000 * channels);
        w.Write((short)(2 * channels)); w.Write((short)16); w.Write("data"u8); w.Write(count * 2 * channels);
        for (int i = 0; i < count; i++)
        {
            w.Write((short)Math.Round(sample(i) * 32767));
            if (right != null) w.Write((short)Math.Round(right(i) * 32767));
        }
        return path;
    }

    /// <summary>Clicks a console control with the mouse: point at it, press, release, and let the
    /// camera's 0.2 s button repeat guard run out.</summary>
    public static void Click(string control) => Run("point " + control, "press", "release", "frames 20");

    /// <summary>Turns a knob with the mouse: point at it, press, move the mouse up by dy pixels (10 a
    /// step), release.</summary>
    public static void Turn(string knob, int dy) => Run("point " + knob, "mouse 0 0", "press", "mouse 0 " + dy, "release");

    /// <summary>Runs frames until the player has started (the AudioManager's source starts 15 s after
    /// the scene loads).</summary>
    public static void UntilPlaying()
    {
        while (DynAudioManager.Instance.readerIndex == 0 && UnityEngine.Time.time < 20) Host.Frame();
    }
}
