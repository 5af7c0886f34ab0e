// The lessons: the help panel's lesson buttons switch lessons; each lesson sends the
// camera to its point and shows, highlights or glows its parts while it is on.
using EngineHost;
using HighlightPlus;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestStudio;

public class LessonsTests
{
    /// <summary>
    /// Prefix for a console command that calls a method on the "Help Panel" object's ToolTipsGUI
    /// component; each test appends the method name and any argument, as in "TriggerLesson 3".
    /// </summary>
    const string Lessons = "call \"Help Panel\" ToolTipsGUI.";
    /// <summary>
    /// Host.FindAny also returns inactive objects, which is why the tests can find a panel and then
    /// assert that its activeSelf is false.
    /// </summary>
    static GameObject Find(string name) => Host.FindAny(name);

    /// <summary>Lets the camera's transition run out and checks it stands at that point.</summary>
    public static void CameraAt(string point)
    {
        // Two seconds of game time lets the camera's move finish before its position is compared.
        Run("wait 2");
        // The camera counts as arrived when it is within 0.01 units of the named point's
        // transform; the message gives the actual position so a failure shows where the camera
        // stopped.
        Assert.True(Vector3.Distance(CameraController.Instance.transform.position, Find(point).transform.position) < 0.01f,
            "camera at " + CameraController.Instance.transform.position + ", not at " + point);
    }

    /// <summary>
    /// A part glows while it carries a shaderGlow component, so a lesson that ends its glow must
    /// remove the component, not just turn it down.
    /// </summary>
    static bool Glows(string name) => Find(name).GetComponent<shaderGlow>() != null;
    /// <summary>
    /// Highlighting is tested by the presence of a HighlightEffect; the tests that need more also
    /// read its highlighted flag.
    /// </summary>
    static bool Highlighted(string name) => Find(name).GetComponent<HighlightEffect>() != null;

    [Fact]
    public void NextWalksThroughTheTenLessonsAndEachShowsItsParts()
    {
        // Without a subscription the studio runs as a demo, which is what makes the input gain
        // lesson show the demo object further down.
        Load(subscribed: false);
        // Lesson 3 is triggered straight after loading, before the patch points exist, and must
        // log no errors over five frames.
        Assert.Equal("", Errors(() => Run(Lessons + "TriggerLesson 3", "frames 5")));  // before the bay is built
        Run("wait 5");  // the patch points are made one a frame
        // Lesson 0 is the starting point for the walk: it hides "Guide", shows "UI Tooltips" and
        // sends the camera to StartPos.
        Run(Lessons + "TriggerLesson 0");
        Assert.False(Find("Guide").activeSelf);
        Assert.True(Find("UI Tooltips").activeSelf);
        CameraAt("StartPos");
        string next = Lessons + "NextLesson";

        // Each NextLesson call advances by exactly one lesson, and each step checks both that the
        // previous lesson's parts are gone and that the new ones are on.
        Run(next);  // Console
        Assert.False(Find("UI Tooltips").activeSelf);
        Assert.True(Find("VAS_12Channel_V2_renamed").GetComponent<HighlightEffect>().highlighted);
        CameraAt("StartPos");

        Run(next);  // Channel strips
        Assert.False(Highlighted("VAS_12Channel_V2_renamed"));
        Assert.True(Find("Tip Fader").activeSelf);
        CameraAt("ConsoleHiPos");
        Assert.True(Highlighted("ChannelStrip_11"));

        Run(next);  // Patchbay
        Assert.False(Find("Tip Fader").activeSelf);
        // The patchbay lesson marks its points with two glow colours: point 11 green and point 193
        // yellow.
        Assert.Equal(Color.green, Find("Patchpoint-11").GetComponent<shaderGlow>().glowColor);
        Assert.Equal(Color.yellow, Find("Patchpoint-193").GetComponent<shaderGlow>().glowColor);
        CameraAt("PatchBayPos");
        Assert.False(Highlighted("ChannelStrip_11"));

        Run(next);  // Tape machine
        Assert.False(Glows("Patchpoint-11"));
        CameraAt("TapeMachineMain_Pos");

        Run(next);  // Mic
        Assert.True(Find("Mic Highlight").activeSelf);
        CameraAt("BandRoomPos");

        Run(next);  // Doll house
        Assert.False(Find("Mic Highlight").activeSelf);
        Assert.True(Find("Dollhouse Particles").activeSelf);
        Assert.True(Find("Main Camera").GetComponent<ClickRotateOrbit>().enabled);
        CameraAt("DollHousePos");
        // Turning the studio 30 degrees here gives the next lesson something to undo; it must put
        // the rotation back to identity.
        Find("Full_Studio").transform.rotation = Quaternion.Euler(0, 30, 0);

        Run(next);  // Outboard gear
        Assert.False(Find("Dollhouse Particles").activeSelf);
        Assert.False(Find("Main Camera").GetComponent<ClickRotateOrbit>().enabled);
        Assert.Equal(Quaternion.identity, Find("Full_Studio").transform.rotation);
        Assert.True(Find("Unit_covers_3_CamTrigger").GetComponent<HighlightEffect>().highlighted);
        CameraAt("StartPos");

        // The scrollbar is set to 0 first so that the master lesson's move to 1 can be seen.
        Find("Scrollbar").GetComponent<Scrollbar>().value = 0;
        Run(next);  // Master section
        Assert.False(Highlighted("Unit_covers_3_CamTrigger"));
        Assert.True(Glows("MonitorSelectParam_button_Mix") && Glows("MSTparam_MasterVolume"));
        Assert.Equal(1, Find("Scrollbar").GetComponent<Scrollbar>().value);
        CameraAt("ConsoleLowPos_MST");

        // The demo object is hidden first, so its reappearance proves that the input gain lesson
        // asked to play in a demo session.
        LicenseManager.Instance.demoObj.SetActive(false);
        Run(next);  // Input gain: its first section; play asked (demo)
        Assert.False(Glows("MSTparam_MasterVolume"));
        Assert.True(Find("Section 1").activeSelf && Glows("chParam1_Mic"));
        Assert.True(LicenseManager.Instance.demoObj.activeSelf);

        // Going past the last lesson leaves every child of "Lessons" inactive, clears the last
        // glow and returns the camera to StartPos.
        Run(next);  // past the last: out of the lessons
        foreach (Transform lesson in Find("Lessons").transform) Assert.False(lesson.gameObject.activeSelf);
        Assert.False(Glows("chParam1_Mic"));
        CameraAt("StartPos");
    }

    [Fact]
    public void PreviousGoesBackAndStopsAtTheFirstLesson()
    {
        Load();
        var gui = Find("Help Panel").GetComponent<ToolTipsGUI>();
        // From lesson 1 one step back lands on lesson 0, the overview.
        Run(Lessons + "TriggerLesson 1", Lessons + "PreviousLession");
        Assert.Equal(0, gui.currentLesson);
        Assert.True(Find("Overview_Lesson").activeSelf && !Find("Console_Lesson").activeSelf);
        // At lesson 0 the previous button does nothing: the index stays 0 and the overview stays
        // on.
        Run(Lessons + "PreviousLession");
        Assert.Equal(0, gui.currentLesson);
        Assert.True(Find("Overview_Lesson").activeSelf);
        Run(Lessons + "ExitLesson");
        Assert.False(Find("Overview_Lesson").activeSelf);
    }

    [Fact]
    public void ThePatchbayLessonsPointsGlowUntilBothCablesArePatched()
    {
        Load(subscribed: false);
        Run("wait 5", Lessons + "TriggerLesson 3");
        CameraAt("PatchBayPos");
        // After the first cable, 11 to 169, both 11 and 35 still glow; the glow waits for both
        // cables.
        Run("point Patchpoint-11", "press", "point Patchpoint-169", "release");
        Assert.True(Glows("Patchpoint-11") && Glows("Patchpoint-35"));
        // One more frame lets the lesson notice the second cable and take its glows off.
        Run("point Patchpoint-35", "press", "point Patchpoint-193", "release", "frames 1");
        // The mouse drag really patched 11 to 169, not just drew a cable.
        Assert.Same(Find("Patchpoint-169"), Find("Patchpoint-11").GetComponent<PatchpointLogic>().connectedPP);
        foreach (var n in new[] { 11, 35, 169, 193 }) Assert.False(Glows("Patchpoint-" + n));
    }

    [Fact]
    public void TheInputGainLessonStepsItsSectionsAndLeavesAtEitherEnd()
    {
        Load();
        var gui = Find("Help Panel").GetComponent<ToolTipsGUI>();
        // Load() is subscribed here, so the lesson starts playback instead of showing the demo.
        Run(Lessons + "TriggerLesson 9");
        Assert.True(DynAudioManager.Instance.ReadyToPlay);  // subscribed: it plays
        Run("call InputGain_Lesson InputGain_Lesson.NextSection");
        Assert.True(Find("Section 2").activeSelf && Glows("chParam1_HF_Gain"));
        Assert.False(Glows("chParam1_Mic"));
        Run("call InputGain_Lesson InputGain_Lesson.PrevSection");
        Assert.True(Glows("chParam1_Mic") && !Glows("chParam1_HF_Gain"));
        // PrevSection from the first section leaves for the lesson before, 8, and hides this one.
        Run("call InputGain_Lesson InputGain_Lesson.PrevSection");  // before the first: the lesson before
        Assert.Equal(8, gui.currentLesson);
        Assert.True(Find("MasterSection_Lesson").activeSelf && !Find("InputGain_Lesson").activeSelf);

        Run(Lessons + "TriggerLesson 9");
        // Three NextSection calls from the first section run past the last section and leave the
        // lessons altogether.
        for (int i = 0; i < 3; i++) Run("call InputGain_Lesson InputGain_Lesson.NextSection");
        Assert.False(Find("InputGain_Lesson").activeSelf);  // after the last: out of the lessons
        Assert.False(Glows("chParam1_chFader"));
        CameraAt("StartPos");
    }
}
