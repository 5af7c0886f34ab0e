// Shared sessions: the lobby behind the licence check, disconnecting, the players spawned in a
// connected studio, and control changes shared with another player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EngineHost;
using ExitGames.Client.Photon;
using Linefy.Primitives;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestStudio;

public class SharedSessionTests
{
    /// <summary>Runs the lines with standard output captured; returns what was written.</summary>
    static string Logged(params string[] lines)
    {
        // The old writer is saved so that the finally block puts it back even when Run throws.
        // Without that, every later test would write into a StringWriter that nothing reads.
        var old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try { Run(lines); }
        finally { Console.SetOut(old); }
        // The text is read after the writer is restored, so it holds only what the given lines
        // wrote.
        return w.ToString();
    }

    /// <summary>A subscribed user goes from the studio to the lobby (which connects) and through its
    /// portal back into the studio, now connected.</summary>
    static void Connected()
    {
        // Load marks the account as subscribed, which the lobby needs before it connects. The
        // lobby needs two frames to connect and join, and the portal's scene change needs three
        // more, so the studio returned to is already connected.
        Load();
        Run("call PunManager PunManager.LoadPunLobby", "frames 2", "call \"Studio Portal\" ScenePortal_Script.ChangeScene", "frames 3");
    }

    /// <summary>Collects the events this player receives from now on.</summary>
    static List<EventData> Received()
    {
        var list = new List<EventData>();
        // The handler stays attached for the rest of the test, so the list keeps growing. Tests
        // call Clear on it when earlier traffic must not count.
        PhotonNetwork.NetworkingClient.EventReceived += list.Add;
        return list;
    }

    /// <summary>
    /// GameObject.Find sees only active objects. A missing or inactive control therefore throws at
    /// GetComponent instead of returning null.
    /// </summary>
    static IInputController Control(string name) => GameObject.Find(name).GetComponent<IInputController>();

    [Fact]
    public void TheLobbyConnectsAndJoinsForASubscribedAccount()
    {
        Load();
        string log = Logged("call PunManager PunManager.LoadPunLobby", "frames 2");
        Assert.Equal("PUN_Lobby", SceneManager.GetActiveScene().name);
        Assert.True(PhotonNetwork.IsConnected);
        // The second index must come after the first, so the lobby is joined only after the server
        // connection. Passing the log as the message prints the whole output when this fails.
        int connected = log.IndexOf("connected to server");
        Assert.True(connected >= 0 && log.IndexOf("joined lobby") > connected, log);
    }

    [Fact]
    public void InDemoTheLobbyShowsTheDemoPanelAndDisconnects()
    {
        Connected();
        var license = LicenseManager.Instance;       // the new studio's: no account file, a demo
        // The panel is hidden first, so the assertion below proves that LoadPunLobby turned it on
        // rather than finding it already on.
        license.demoObj.SetActive(false);
        Run("call PunManager PunManager.LoadPunLobby", "frames 2");
        Assert.True(license.demoObj.activeSelf);
        // In demo the lobby scene is not loaded, so the studio stays active, and the connection
        // made by Connected is closed.
        Assert.Equal("NewRoom_Vive_12ch", SceneManager.GetActiveScene().name);
        Assert.False(PhotonNetwork.IsConnected);
    }

    [Fact]
    public void TheDisconnectButtonShowsOnlyInAConnectedStudioAndDisconnects()
    {
        Load();
        // Connected reloads the studio, so the button is read again from the new
        // PunManager.Instance afterwards instead of being kept from here.
        Assert.False(PunManager.Instance.disButton.activeSelf);
        Connected();
        var button = PunManager.Instance.disButton;
        Assert.True(button.activeSelf);
        // The click must report success, so a click that never reached the button fails here
        // rather than at the connection check.
        Assert.True(Host.ClickButton(button.GetComponent<Button>()));
        Assert.False(PhotonNetwork.IsConnected);
    }

    [Fact]
    public void AConnectedStudioSpawnsThePlayerAndTheRedCursorOnTheCamera()
    {
        Connected();
        var player = GameObject.Find("Player(Clone)").GetComponent<PhotonView>();
        var cursor = GameObject.Find("CursorHighlight(Clone)").GetComponent<PhotonView>();
        Assert.True(player.IsMine && cursor.IsMine);
        Assert.NotEqual(player.ViewID, cursor.ViewID);
        Assert.Same(cursor, PunManager.Instance.pView);   // the last to start registers
        // PunID mirrors the registered cursor view's ID. That same number leads the data of every
        // event this player shares below.
        Assert.Equal(cursor.ViewID, PunManager.Instance.PunID);
        var ring = cursor.transform.GetChild(0);
        // Both the Linefy polyline and the LineRenderer on the cursor's first child are checked,
        // so the red must be set on both renderers.
        Assert.Equal(Color.red, ring.GetComponent<LinefyCircularPolyline>().polylineProperties.colorMultiplier);
        Assert.Equal(Color.red, ring.GetComponent<LineRenderer>().startColor);

        var cam = GameObject.Find("Main Camera").transform;
        // The camera and its first child are moved and one frame is run. This shows that the
        // spawned player and cursor follow them every frame, not only when spawned.
        cam.position = new Vector3(1, 2, 3);
        cam.GetChild(0).position = new Vector3(0.5f, 1, 0.2f);
        Run("frames 1");
        Assert.Equal(cam.position, player.transform.position);
        Assert.Equal(cam.GetChild(0).position, cursor.transform.position);
    }

    [Fact]
    public void AnUnconnectedStudioSpawnsNoPlayersAndSharesNothing()
    {
        Load();
        // The list is subscribed before any input, so anything sent during the drag below would be
        // caught.
        var events = Received();
        Assert.Null(Host.FindAny("Player(Clone)"));
        Assert.Null(Host.FindAny("CursorHighlight(Clone)"));
        Run("point chParam1_Mic", "mouse 0 0", "press", "mouse 0 100", "release", "frames 2");
        Assert.Empty(events);
        // The data follows the shared layout: sender view ID, control name, value as text. With no
        // connection, the host reports that the event could not be delivered.
        Assert.False(Host.RaisePeerEvent(0, new object[] { 2001, "chParam1_Mic", "50" }));
    }

    [Fact]
    public void TurningAKnobRaisesOneEventAndAPeersEventMovesItBack()
    {
        Connected();
        var events = Received();
        var knob = Control("chParam1_Mic");
        Run("point chParam1_Mic", "mouse 0 0", "press", "mouse 0 100");   // a held knob sends each frame
        // Clearing drops the events sent while the knob was held, so only the release's event
        // remains.
        events.Clear();
        string log = Logged("release");                    // the turn's event comes back a frame later
        var e = Assert.Single(events);
        // The value is sent as text and equals what the 100-pixel drag left on the knob.
        Assert.Equal(new object[] { PunManager.Instance.pView.ViewID, "chParam1_Mic", "21" }, (object[])e.CustomData);
        Assert.Equal(21f, knob.GetValue());
        // The client's own event comes back through the network filter and is logged with its
        // control name and value.
        Assert.Contains("Filtered Network Event Recieved: chParam1_Mic 21", log);

        Run("peer 2001 chParam1_Mic 50", "frames 2");      // gap 29, halved: 15 steps of 6 degrees
        Assert.Equal(54f, knob.GetValue());
        // The only event from actor 1 is the release's, so applying the peer's value raised no new
        // event.
        Assert.Single(events, x => x.Sender == 1);         // not echoed
    }

    [Fact]
    public void APeersFaderValueIsReachedWithTheGapHalved()
    {
        Connected();
        var fader = Control("chParam1_chFader");
        // A fresh studio's fader rests at 75, so a peer value of 55 is a gap of -20.
        Assert.Equal(75f, fader.GetValue());
        Run("peer 2001 chParam1_chFader 55", "frames 2");  // -20 halved: 10 steps of 2
        Assert.Equal(55f, fader.GetValue());
        Run("peer 2001 chParam1_chFader 54", "frames 2");  // a gap of one is taken whole: one step
        // The step stays 2 even for a gap of 1, so from 55 the fader lands on 53, one past the 54
        // asked for.
        Assert.Equal(53f, fader.GetValue());
    }

    [Fact]
    public void PeersSwitchButtonsAndSwitchesOnAndOffWithoutEcho()
    {
        Connected();
        var events = Received();
        // Each of the two controls is switched on and then off by a peer, and each value is
        // applied directly rather than stepped.
        foreach (var name in new[] { "chParam1_Cut_Button", "chParam1_tBus_Pre" })
        {
            Run("peer 2001 " + name + " 1", "frames 2");
            Assert.Equal(1f, Control(name).GetValue());
            Run("peer 2001 " + name + " 0", "frames 2");
            Assert.Equal(0f, Control(name).GetValue());
        }
        // Actor 1 sent nothing while the peers' values were applied.
        Assert.DoesNotContain(events, x => x.Sender == 1);
        // The loop left tBus_Pre at 0, so one click turns it to 1, and its own event carries "1".
        Run("point chParam1_tBus_Pre", "press", "release", "frames 2");    // the switch's own event
        Assert.Equal(new object[] { PunManager.Instance.pView.ViewID, "chParam1_tBus_Pre", "1" }, (object[])events.Last().CustomData);
        Assert.Equal(1f, Control("chParam1_tBus_Pre").GetValue());
    }

    [Fact]
    public void EventsWithOtherCodesAreIgnored()
    {
        Connected();
        // Code 1 is not the code peers' control events use, so after two frames the knob keeps its
        // starting 0.
        Host.RaisePeerEvent(1, new object[] { 2001, "chParam1_Mic", "50" });
        Run("frames 2");
        Assert.Equal(0f, Control("chParam1_Mic").GetValue());
    }
}
