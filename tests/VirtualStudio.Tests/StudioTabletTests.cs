// The studio's tablet menu: restart the song, restart the session, and the song buttons, whose
// fixed folders are absent here.
using System;
using System.IO;
using EngineHost;
using UnityEngine;
using Xunit;
using static TestStudio;

public class StudioTabletTests
{
    /// <summary>
    /// MenuButtonCalled takes the button's name as its argument, which is appended to this prefix.
    /// </summary>
    const string Menu = "call TabletMenuController TabletMenuController.MenuButtonCalled ";

    [Fact]
    public void TheTabletRestartsTheSongAndTheSessionAndStartsLoadingASong()
    {
        Load();
        var player = DynAudioManager.Instance;
        Run("key space");
        // At 16 s the source, which starts 15 s after load, has already moved the position.
        Host.RunSeconds(16 - Time.time);
        Assert.NotEqual(0, player.readerIndex);
        Run(Menu + "RestartSong");
        Assert.InRange(player.readerIndex, 0, 1024);

        var error = new StringWriter();
        var stderr = Console.Error;
        Console.SetError(error);
        try { Run(Menu + "Song-Chili", "frames 2"); }
        finally { Console.SetError(stderr); }
        // The song's fixed folder is absent, so loading reports an unsupported format and slot 0
        // keeps its blank "Track 1".
        Assert.Contains("Unsupported format", error.ToString());
        Assert.Equal("Track 1", DynAudioManager.Instance.audioclips[0].name);

        Run(Menu + "RestartSession");
        // Restarting the session reloads the studio scene, so DynAudioManager.Instance is a new
        // object.
        Assert.NotSame(player, DynAudioManager.Instance);
        Assert.Equal("NewRoom_Vive_12ch", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
