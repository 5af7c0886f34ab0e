// The patchbay and session presets in the studio: the bay is built and normalised, cables are
// patched with the mouse and an XR controller, by call and by the on-screen buttons, and presets
// save and restore controls, cables and audio files; then the rules these rest on.
using System;
using System.IO;
using System.Linq;
using EngineHost;
using IOspace2;
using UnityEngine;
using Xunit;
using static TestStudio;

public class PatchbayTests
{
    /// <summary>
    /// Looked up each time, so it always refers to the current scene's bay after a reload.
    /// </summary>
    static Patchbay_Logic Bay => GameObject.Find("Patchbay_CamTrigger").GetComponent<Patchbay_Logic>();
    /// <summary>
    /// Patch points are named "Patchpoint-n", numbered 1 to 216.
    /// </summary>
    static PatchpointLogic P(int n) => GameObject.Find("Patchpoint-" + n).GetComponent<PatchpointLogic>();
    static IOnode Node(string key) => IOnodeData.IOnodeDict[key];
    /// <summary>
    /// A source's routing is kept in its node's index: the IO index of the node it feeds, or 0 when
    /// it is unrouted.
    /// </summary>
    static int Index(string key) => IOnodeData.GetIOindex(Node(key));
    /// <summary>
    /// Test signal: amplitude 0.3, 0.05 radians per sample.
    /// </summary>
    static float Tone(int i) => 0.3f * MathF.Sin(i * 0.05f);

    /// <summary>The studio once its bay is built (216 points, one a frame), pointed at its nodes
    /// (a second later) and normalised once (3 s after that).</summary>
    static string Studio(bool subscribed = true)
    {
        // Runs until 8 s of game time, enough for the one-a-frame build, the node pointing and the
        // first normalisation described above.
        string dir = Load(subscribed);
        Host.RunSeconds(8 - Time.time);
        return dir;
    }

    /// <summary>Key j with the pointer on the bay, until the camera has arrived there.</summary>
    static void AtBay()
    {
        // Key j with the pointer on the bay starts the camera move; mouse patching is tested only
        // once the camera reports the bay active.
        Run("point Patchbay_CamTrigger", "key j");
        var cam = GameObject.Find("Main Camera").GetComponent<CameraController>();
        // At most 600 frames, so a camera that never arrives fails the assert rather than hanging.
        for (int i = 0; i < 600 && !cam.isPatchbayActive; i++) Host.Frame();
        Assert.True(cam.isPatchbayActive);
    }

    static void Drag(int from, int to) => Run("point Patchpoint-" + from, "press", "point Patchpoint-" + to, "release");

    /// <summary>
    /// A patch is symmetric: both points flagged, each pointing at the other, and both ends under
    /// the same cable object.
    /// </summary>
    static void AssertPatched(int a, int b)
    {
        Assert.True(P(a).hasConnection && P(b).hasConnection);
        Assert.Same(P(b).gameObject, P(a).connectedPP);
        Assert.Same(P(a).gameObject, P(b).connectedPP);
        Assert.Same(P(a).cableParent, P(b).cableParent);
    }

    /// <summary>
    /// Cables are counted by their LineRenderer's name, so a half-dropped or leftover cable shows
    /// up in the count.
    /// </summary>
    static int Cables() => UnityEngine.Object.FindObjectsOfType<LineRenderer>().Count(c => c.name == "Patch Cable");

    // ---- the jobs ----

    [Fact]
    public void TheBayIsBuiltOneAFramePointedAtItsNodesAndNormalised()
    {
        Load();
        // Right after loading only a handful of points exist, because they are made one per frame.
        int made = GameObject.FindGameObjectsWithTag("Patchpoint").Length;
        Assert.InRange(made, 1, 20);
        Host.RunSeconds(6 - Time.time);
        Assert.Equal(216, GameObject.FindGameObjectsWithTag("Patchpoint").Length);
        // Sample points across the bay: 1 is source 1, 26 to 36 are channel inputs (24 + n is
        // InputGain n, so 36 is InputGain 12), 49 an insert send, 121 a bus master and 216 the
        // chorus's second side.
        Assert.Same(Node("AudioSource-1 0"), P(1).IOnodePointer);
        Assert.Same(Node("InputGain 12"), P(36).IOnodePointer);
        Assert.Same(Node("InsSnd 1"), P(49).IOnodePointer);
        Assert.Same(Node("BusMaster-1 1"), P(121).IOnodePointer);
        Assert.Same(Node("StRtn-4 4"), P(168).IOnodePointer);
        Assert.Same(Node("Device Lmod-1 0"), P(216).IOnodePointer);
        Assert.Equal(1, P(216).LRindex);
        // Point 1 has the flag true and point 25 false; a patch needs one of each kind.
        Assert.True(P(1).inputOrOutput);
        Assert.False(P(25).inputOrOutput);

        // Breaking source 3's route by hand shows normalisation runs again: within 3 s it is back
        // on InputGain 3.
        Node("AudioSource-3 0").index = 0;
        Host.RunSeconds(3);
        Assert.Equal(Index("InputGain 3"), Node("AudioSource-3 0").index);

        // Editing the layout rebuilds the bay; after it ends, the count returns to 216, with no
        // duplicates left behind.
        Bay.StartEdit = Bay.editPpoints = true;          // live layout editing rebuilds the bay
        Run("frames 2");
        Bay.editPpoints = false;
        Host.RunSeconds(6);
        Assert.Equal(216, GameObject.FindGameObjectsWithTag("Patchpoint").Length);
    }

    [Fact]
    public void PatchingWithTheMouseDrawsACableMarksBothPointsAndRoutes()
    {
        Studio();
        AtBay();
        Run("point Patchpoint-1", "press");
        // While the button is held there is already one cable, one end on point 1 and the other
        // following the pointer.
        Assert.Equal(1, Cables());                      // held: one end on the point, one following
        Run("point Patchpoint-26");
        Run("release");
        AssertPatched(1, 26);
        var cable = P(1).cableParent;
        Assert.Equal(2, cable.transform.childCount);
        Assert.Same(P(1).cordEnd, cable.transform.Find("Chord1 >> Patchpoint-1").gameObject);
        Assert.Same(P(26).cordEnd, cable.transform.Find("Chord2 >> Patchpoint-26").gameObject);
        Assert.Equal(Color.green, cable.GetComponent<LineRenderer>().startColor);
        // The bay keeps one entry per cable; here it is point 1.
        Assert.Equal(new[] { P(1).gameObject }, Bay.connectionList);
        // Point 26 is InputGain 2 (24 + 2), so source 1 now feeds channel 2.
        Assert.Equal(Index("InputGain 2"), Node("AudioSource-1 0").index);
    }

    [Fact]
    public void PatchingWithAnXRControllerHighlightsPulsesAndPatches()
    {
        Studio();
        const string hand = "xr \"XR Patch Controller\" ";
        Run(hand + "hover Patchpoint-2");
        // Hovering a point highlights it and sends exactly one haptic pulse.
        Assert.True(P(2).GetComponent<HighlightPlus.HighlightEffect>().highlighted);
        Assert.Single(Host.HapticImpulses);
        Run(hand + "select Patchpoint-2", hand + "unhover Patchpoint-2");
        // Selecting and leaving the point removes its highlight component entirely.
        Assert.Null(P(2).GetComponent<HighlightPlus.HighlightEffect>());
        // The patch forms when the controller deselects its point while hovering another.
        Run(hand + "hover Patchpoint-27", hand + "deselect Patchpoint-2");
        AssertPatched(2, 27);
        Assert.Equal(Index("InputGain 3"), Node("AudioSource-2 0").index);

        // Picking up the 27 end and dropping it on 28 moves that end only; source 2 then feeds
        // InputGain 4.
        Run(hand + "select Patchpoint-27", hand + "unhover Patchpoint-27", hand + "hover Patchpoint-28", hand + "deselect Patchpoint-27");
        AssertPatched(2, 28);                           // moved: the cable's other end stays
        Assert.False(P(27).hasConnection);
        Assert.Equal(Index("InputGain 4"), Node("AudioSource-2 0").index);

        // Point 61 has no node, yet a cable to it is drawn and listed; nothing is routed.
        Assert.Null(P(61).IOnodePointer);               // a point with no node takes a cable, unrouted
        Run(hand + "select Patchpoint-61", hand + "unhover Patchpoint-61", hand + "hover Patchpoint-25", hand + "deselect Patchpoint-61");
        AssertPatched(61, 25);
        Assert.Contains(P(61).gameObject, Bay.connectionList);
    }

    [Fact]
    public void ConnectClearAndTheOnScreenButtons()
    {
        Studio();
        // The source may be the second argument: source 5 is still routed, to InputGain 6 (point
        // 30 is 24 + 6).
        Run("call Patchbay_CamTrigger Patchbay_Logic.PatchpointConnect Patchpoint-30 Patchpoint-5");
        AssertPatched(30, 5);
        Assert.Equal(Index("InputGain 6"), Node("AudioSource-5 0").index);

        // The on-screen buttons are drawn only with guiOn set, and "VB Connection" patches the
        // points numbered pp1 and pp2.
        Bay.guiOn = true;
        Bay.pp1 = 1;
        Bay.pp2 = 26;
        Run("gui VB Connection");
        AssertPatched(1, 26);
        // The random button adds a third cable, always between a true-flagged and a false-flagged
        // point.
        Run("gui Random Connection");
        Assert.Equal(3, Bay.connectionList.Count);
        var random = Bay.connectionList[2].GetComponent<PatchpointLogic>();
        Assert.True(random.inputOrOutput);
        Assert.False(random.connectedPP.GetComponent<PatchpointLogic>().inputOrOutput);
        // The label is drawn on the next frame, so one frame passes before it is read.
        Run("frames 1");
        Assert.Contains("Connection Count: 3", Host.GuiLabels);

        // Clearing removes every cable, marks no point as connected and resets source 5's index to
        // 0.
        Run("gui Clear Connections", "frames 1");
        Assert.Empty(Bay.connectionList);
        Assert.DoesNotContain(Enumerable.Range(1, 216), n => P(n).hasConnection);
        Assert.Equal(0, Cables());
        Assert.Equal(0, Node("AudioSource-5 0").index);
        Assert.Contains("Connection Count: 0", Host.GuiLabels);

        // Every false-flagged point but the first is taken, each paired with a true-flagged one,
        // so the random button has exactly one free output left.
        var outs = Enumerable.Range(1, 216).Select(P).Where(p => !p.inputOrOutput).ToArray();
        var ins = Enumerable.Range(1, 216).Select(P).Where(p => p.inputOrOutput).ToArray();
        for (int i = 1; i < outs.Length; i++) Bay.PatchpointConnect(ins[i].gameObject, outs[i].gameObject);
        Run("gui Random Connection");                   // one free output left: it takes that one
        Assert.True(outs[0].hasConnection);
    }

    [Fact]
    public void APresetSavesAndRestoresControlsCablesAndFiles()
    {
        string dir = Studio();
        // The dialog answer is queued before the call that opens the file dialog.
        Answer(Wav(dir + "/a.wav", 4800, Tone));
        Run("call AudioFileDisplay AudioFileDisplay.LoadFile 1", "frames 15");
        Turn("MSTparam_MasterVolume", 600);
        Turn("chParam1_Pan", -60);                      // 50 to 36, six steps
        Click("chParam2_Mix_Button");
        Run("call Patchbay_CamTrigger Patchbay_Logic.PatchpointConnect Patchpoint-1 Patchpoint-26");
        Answer(dir + "/preset.json");
        Run("call Param_Manager ParamManager.SavePreset");
        Assert.True(File.Exists(dir + "/preset.json"));

        // The master volume is dragged from 600 down to 0, so its restored value of 100 must come
        // from the preset.
        Run("point MSTparam_MasterVolume", "mouse 0 600", "press", "mouse 0 0", "release");
        Turn("chParam1_Pan", 60);
        Click("chParam2_Mix_Button");
        // Every saved state is changed before loading: a different cable, no files, the pan turned
        // back and the Mix button off.
        Run("call Patchbay_CamTrigger Patchbay_Logic.ClearPatchbay",
            "call Patchbay_CamTrigger Patchbay_Logic.PatchpointConnect Patchpoint-3 Patchpoint-28",
            "call AudioFileDisplay AudioFileDisplay.ClearAll", "frames 15");
        var volume = GameObject.Find("MSTparam_MasterVolume").GetComponent<IInputController>();
        var mix = GameObject.Find("chParam2_Mix_Button").GetComponent<ButtonInputController>();
        Assert.Equal(0, volume.GetValue());

        Answer(dir + "/preset.json");
        // Loading restores controls, replaces the cable set rather than adding to it, and reloads
        // the file into slot 1, hiding the loading panel.
        Run("call Param_Manager ParamManager.LoadPreset", "frames 15");
        Assert.Equal(100, volume.GetValue());
        Assert.Equal(36, GameObject.Find("chParam1_Pan").GetComponent<IInputController>().GetValue());
        Assert.True(mix.engaged);
        AssertPatched(1, 26);
        Assert.False(P(3).hasConnection || P(28).hasConnection);
        Assert.Equal(1, Cables());
        var files = GameObject.Find("AudioFileDisplay").GetComponent<AudioFileDisplay>();
        Assert.Equal(dir + "/a.wav", files.pmFiles[1]);
        Assert.Equal("a", files.LabelParent.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(files.loadingPanel.activeSelf);
        // maxSampleSize is the loaded file's length, 4800 samples.
        Assert.Equal(4800, DynAudioManager.Instance.maxSampleSize);
    }

    // ---- the rules ----

    [Fact]
    public void ARoutedSourceIsHeardThroughTheChannelItWasPatchedTo()
    {
        string dir = Studio();
        Answer(Wav(dir + "/tone.wav", 48000 * 12, Tone));
        Run("call AudioFileDisplay AudioFileDisplay.LoadFile 0", "frames 15");
        Turn("MSTparam_MasterVolume", 600);
        // Only channel 2 is on the Mix while source 1 is normalised to channel 1, so nothing is
        // heard until the patch.
        Click("chParam2_Mix_Button");                   // channel 2 only is on the Mix bus
        Click("MonitorSelectParam_button_Mix");
        Run("key space");
        var player = DynAudioManager.Instance;
        while (player.readerIndex == 0 && Time.time < 20) Host.Frame();
        Run("frames 3");
        Assert.All(Host.LastOutput, x => Assert.Equal(0f, x));   // source 1 goes to channel 1

        AtBay();
        Drag(1, 26);
        Run("frames 3");
        // readerIndex is past the last block of 1024 frames; output is interleaved stereo, so 2 *
        // f is the left sample of frame f, compared with the tone every 31 frames within 1e-3.
        int r0 = player.readerIndex - 1024;
        for (int f = 0; f < 1024; f += 31)
            Assert.InRange(Host.LastOutput[2 * f] - Tone(r0 + f), -1e-3f, 1e-3f);
    }

    [Fact]
    public void PickingACableUpUndoesItsRouteAndDroppingItElsewhereRoutesAgain()
    {
        Studio();
        AtBay();
        Drag(1, 26);
        // Picking up a cable's end undoes its route at once, before it is dropped: index 0, no
        // connection, empty list.
        Run("point Patchpoint-26", "press");
        Assert.Equal(0, Node("AudioSource-1 0").index);
        Assert.False(P(26).hasConnection);
        Assert.Empty(Bay.connectionList);
        Run("point Patchpoint-27", "release");
        AssertPatched(1, 27);
        Assert.Equal(Index("InputGain 3"), Node("AudioSource-1 0").index);

        // Moving the source end keeps the destination: source 4 now feeds InputGain 3, and still
        // only one cable exists.
        Run("point Patchpoint-1", "press", "point Patchpoint-4", "release");   // the source end moves
        AssertPatched(27, 4);
        Assert.False(P(1).hasConnection);
        Assert.Equal(Index("InputGain 3"), Node("AudioSource-4 0").index);
        Assert.Equal(1, Cables());
    }

    [Fact]
    public void ReleasingOnNoPointOrOnATakenPointRemovesTheCable()
    {
        Studio();
        AtBay();
        // Releasing over the bay itself, not a point, deletes the cable; the frame lets the
        // removal take effect before counting.
        Run("point Patchpoint-2", "press", "point Patchbay_CamTrigger", "release", "frames 1");
        Assert.False(P(2).hasConnection);
        Assert.Equal(0, Cables());

        Drag(1, 26);
        // A drop on a taken point, or joining two points of the same kind, makes no patch and
        // leaves the existing cable alone.
        Drag(3, 26);                                    // 26 is taken
        Drag(4, 5);                                     // two sources: not a patch
        Run("frames 1");
        Assert.False(P(3).hasConnection || P(4).hasConnection || P(5).hasConnection);
        AssertPatched(1, 26);
        Assert.Equal(1, Cables());

        // Picking up a patched end and dropping it off the bay removes the whole cable and its
        // route.
        Run("point Patchpoint-26", "press", "point Pbay_Cover", "release", "frames 1");   // picked up and dropped
        Assert.False(P(1).hasConnection || P(26).hasConnection);
        Assert.Equal(0, Cables());
        Assert.Equal(0, Node("AudioSource-1 0").index);

        const string hand = "xr \"XR Patch Controller\" ";
        // Deselecting with nothing hovered drops the cable, as releasing the mouse off a point
        // does.
        Run(hand + "hover Patchpoint-5", hand + "select Patchpoint-5", hand + "unhover Patchpoint-5", hand + "deselect Patchpoint-5", "frames 1");
        Assert.False(P(5).hasConnection);
        Assert.Equal(0, Cables());
        Run(hand + "hover Patchpoint-5", hand + "select Patchpoint-5", hand + "unhover Patchpoint-5", hand + "hover Patchpoint-6", hand + "deselect Patchpoint-5", "frames 1");
        Assert.False(P(5).hasConnection || P(6).hasConnection);   // two sources: not a patch
        Assert.Equal(0, Cables());
    }

    [Fact]
    public void InDemoCablesAreDrawnAndNothingIsRouted()
    {
        Studio(subscribed: false);
        AtBay();
        // In demo the source keeps its normalised route, InputGain 1, although the cable is drawn.
        int before = Node("AudioSource-1 0").index;
        Drag(1, 26);
        AssertPatched(1, 26);
        Assert.Equal(before, Node("AudioSource-1 0").index);
        Assert.Equal(Index("InputGain 1"), before);
    }

    [Fact]
    public void NormalisationLeavesAPatchedSourceAndSilencesTheSourceWhoseInputIsTaken()
    {
        Studio();
        Run("call Patchbay_CamTrigger Patchbay_Logic.PatchpointConnect Patchpoint-1 Patchpoint-26");
        // After normalisation runs again, source 1 keeps its patch, source 2 is silenced because
        // its input 26 is taken, and source 3 is untouched.
        Host.RunSeconds(3);
        Assert.Equal(Index("InputGain 2"), Node("AudioSource-1 0").index);
        Assert.Equal(0, Node("AudioSource-2 0").index);
        Assert.Equal(Index("InputGain 3"), Node("AudioSource-3 0").index);
    }

    [Fact]
    public void ACancelledDialogSavesOrLoadsNothing()
    {
        string dir = Studio();
        Run("call Patchbay_CamTrigger Patchbay_Logic.PatchpointConnect Patchpoint-1 Patchpoint-26");
        var (output, errors) = (new StringWriter(), new StringWriter());
        var (oldOut, oldError) = (Console.Out, Console.Error);
        Console.SetOut(output);
        Console.SetError(errors);
        try
        {
            // Two empty answers, one for each dialog, are taken as cancelled: a message on
            // standard output, nothing on standard error.
            Answer("", "");
            Run("call Param_Manager ParamManager.SavePreset", "call Param_Manager ParamManager.LoadPreset");
        }
        finally
        {
            Console.SetOut(oldOut);
            Console.SetError(oldError);
        }
        Assert.Contains("Process Cancelled", output.ToString());
        Assert.Equal("", errors.ToString());
        // No preset file is written anywhere under the data directory, and the existing cable
        // survives the cancelled load.
        Assert.Empty(Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories));
        AssertPatched(1, 26);
        Assert.Single(Bay.connectionList);
    }
}
