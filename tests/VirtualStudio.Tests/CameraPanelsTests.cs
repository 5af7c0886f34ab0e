// The camera and the panels: keys, clicks, scrolls and drags move the camera; the help,
// tips, settings, tooltip and menu panels show and hide as their buttons and sliders ask.
using System;
using EngineHost;
using UnityEngine;
using Xunit;
using static LessonsTests;
using static TestStudio;

/// <summary>
/// Each test starts from a fresh studio with Load and drives it through Run's script steps: point,
/// press, key, scroll, mouse, wait and frames. It then reads camera positions, active flags and
/// component values straight off the scene objects.
/// </summary>
public class CameraPanelsTests
{
    /// <summary>
    /// These are call prefixes, and a test appends a method name and its argument. For example,
    /// Settings + "TriggerVRmode 1" becomes call "Settings Parent" SettingsPanel.TriggerVRmode 1.
    /// </summary>
    const string Settings = "call \"Settings Parent\" SettingsPanel.", Lessons = "call \"Help Panel\" ToolTipsGUI.";
    static GameObject Find(string name) => Host.FindAny(name);
    /// <summary>
    /// Each use reads CameraController.Instance again, so after every Load it refers to the camera
    /// that Load just built.
    /// </summary>
    static Transform Cam => CameraController.Instance.transform;
    /// <summary>
    /// Allows 0.01 m between the vectors, so float rounding in positions built from offsets does
    /// not fail the check. The message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual + " is not " + expected);

    [Fact]
    public void TheKeysMoveTheCameraToTheirPoints()
    {
        Load();
        Run("point Full_Studio");
        var keys = new[] { ("h", "ConsoleHiPos"), ("y", "ConsoleLowPos"), ("u", "ConsoleLowPos_MST"), ("7", "BandRoomPos"),
            ("f", "ConsoleHiOverPos"), ("n", "StartPos"), ("g", "DeskUpperLeft_Pos"), ("b", "DeskLowerLeft_Pos"),
            ("m", "DeskLowerRight_Pos"), (",", "TapeMachineMain_Pos"), ("k", "TapeMachineSide_Pos"), ("l", "TapeMachineMTR_Pos"), ("j", "PatchBayPos") };
        // For each pair, the key must bring the camera to its point with nothing logged as an
        // error, and its rotation must come within 1 degree of the point's rotation.
        foreach (var (key, point) in keys)
        {
            Assert.Equal("", Errors(() => { Run("key " + key); CameraAt(point); }));   // a transition per frame, none left on a cleared target
            Assert.True(Quaternion.Angle(Cam.rotation, Find(point).transform.rotation) < 1);
        }
        // The table ends with "j" and PatchBayPos, so the patchbay flag is still on after the
        // loop.
        Assert.True(CameraController.Instance.isPatchbayActive);
    }

    [Fact]
    public void ClickingATriggerGoesToItsPointAndTheConsoleTriggerIsOffAtTheConsole()
    {
        Load();
        var console = Find("Console_CamTrigger").GetComponent<BoxCollider>();
        Run("point Console_CamTrigger", "press", "release");
        CameraAt("ConsoleHiPos");
        // At the console its own trigger collider is disabled. The next move, to the desk, must
        // enable it again.
        Assert.False(console.enabled);
        Run("point Unit_covers_4_CamTrigger", "press", "release");
        CameraAt("DeskUpperLeft_Pos");
        Assert.True(console.enabled);
        Run("point Tape_Machine_Side_CamTrigger", "press", "release");
        CameraAt("TapeMachineSide_Pos");
        Run("point Full_Studio 0.5 0 0", "press", "release");  // not a trigger: the camera stays
        CameraAt("TapeMachineSide_Pos");
        // The cursor object sits on the pointed world position, offset included.
        Assert.Equal(Find("Full_Studio").transform.position + new Vector3(0.5f, 0, 0), Find("Cursor").transform.position);
        Host.PointerOverUI = true;  // over UI the cursor holds
        Run("point Full_Studio 0 1 0");
        // The pointer moved 1 m up over UI, yet the cursor is still at the earlier 0.5 m offset.
        Assert.Equal(Find("Full_Studio").transform.position + new Vector3(0.5f, 0, 0), Find("Cursor").transform.position);
    }

    [Fact]
    public void ScrollDoubleOrControlClickOnAPlaneZoomsToItAndScrollingBackReturns()
    {
        Load();
        Run("point Full_Studio", "scroll -1", "frames 1");   // before any transition: back to the start
        CameraAt("StartPos");
        Assert.True(Quaternion.Angle(Cam.rotation, Find("StartPos").transform.rotation) < 1);
        Run("point pPlane_Strips", "scroll 1", "frames 1");
        // The zoom target is created as "New Game Object", 0.3 m above and 0.06 m along z from the
        // plane.
        Near(Find("pPlane_Strips").transform.position + new Vector3(0, 0.3f, 0.06f), Find("New Game Object").transform.position);
        CameraAt("New Game Object");
        Run("scroll -1", "frames 1");
        CameraAt("ConsoleHiPos");  // back from a zoom: the console
        // The pointer is still on pPlane_Strips, so the double click zooms back to the same
        // target.
        Run("doubleclick", "frames 1");
        CameraAt("New Game Object");

        Host.HoldKey("left ctrl", true);
        Run("point pPlane_Master", "press", "release");
        Host.HoldKey("left ctrl", false);
        // Only the target's name is checked after the control-click, not whether it moved over
        // pPlane_Master.
        CameraAt("New Game Object");
        Run("point Full_Studio", "key j");
        CameraAt("PatchBayPos");
        Run("scroll -1", "frames 1");
        CameraAt("StartPos");  // back from elsewhere: the start
    }

    [Fact]
    public void TheOrbitTurnsAboutThePointAheadAndTheWheelZooms()
    {
        Load();
        Run(Lessons + "TriggerLesson 6");  // the doll house turns the orbit on
        CameraAt("DollHousePos");
        var orbit = Find("Main Camera").GetComponent<ClickRotateOrbit>();
        // The pivot is the point orbit.distance ahead of the camera. After the drag the camera
        // must still look at it and stay that far from it.
        Vector3 pivot = Cam.position + Cam.forward * orbit.distance;
        float yaw = Cam.eulerAngles.y;
        Run("mouse 0 0", "press", "mouse 10 0", "release", "wait 3");
        // Only the yaw is compared, so a sideways drag of 10 pixels must turn the view by more
        // than 10 degrees about the vertical.
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, yaw, 0), Quaternion.Euler(0, Cam.eulerAngles.y, 0)) > 10);
        Assert.True(Vector3.Distance(pivot, Cam.position + Cam.forward * orbit.distance) < 0.01f);
        Assert.Equal(orbit.distance, Vector3.Distance(pivot, Cam.position), 2);
        Run("scroll -0.1", "frames 1");  // wheel back: 0.5 m further out
        // Together with the 0.5 m step in the comment above, this means the orbit distance before
        // the wheel was 1.5 m.
        Assert.Equal(2f, Vector3.Distance(pivot, Cam.position), 2);
    }

    [Fact]
    public void DraggingOnTheStudioPansTheCameraWithinItsBounds()
    {
        Load();
        Run("point Full_Studio", "key h");
        CameraAt("ConsoleHiPos");  // x 0.35, z -0.45
        Vector3 at = Cam.position;
        Host.PointerOverUI = true;  // a drag that starts over UI pans once off it, from there
        Run("mouse 300 0", "press", "mouse 350 0");
        Host.PointerOverUI = false;
        Run("mouse 360 0", "release");
        // The drag moved 60 px, but only the last 10 px, from 350 to 360, happened off UI. At 0.11
        // m per 100 px that gives the 0.011 m.
        Assert.Equal(at.x + 0.011f, Cam.position.x, 4);
        at = Cam.position;
        Run("mouse 0 0", "press");
        for (int i = 1; i <= 5; i++) Run("mouse " + 100 * i + " 0");  // 0.11 m a step while x < 0.6
        // Starting from x 0.361, the steps reach 0.471, 0.581 and 0.691. Once x is past 0.6 the
        // last two steps add nothing, so the total is 3 × 0.11 = 0.33.
        Assert.Equal(at.x + 0.33f, Cam.position.x, 4);
        Run("mouse 500 200", "mouse 500 400", "mouse 500 600");  // forward 0.22 m a step while z < -0.05
        // z starts at -0.45 and goes to -0.23 and then to -0.01. That is past -0.05, so the third
        // step is dropped and the total is 2 × 0.22 = 0.44.
        Assert.Equal(at.z + 0.44f, Cam.position.z, 4);
        Run("release", "mouse 0 0", "frames 1");
        Assert.Equal(at.x + 0.33f, Cam.position.x, 4);  // released: no pan
    }

    [Fact]
    public void TheRackMenuShowsForFourSecondsFromTheLastCall()
    {
        Load();
        var menu = Find("Rack Position Menu");
        Run("call CamPositionManager CamPositionManager.TriggerRackPosMenu", "wait 3");
        Assert.True(menu.activeSelf);
        // The second call, at 3 s, restarts the four-second count. The menu is still up 3.9 s
        // after it, which is 6.9 s after the first call.
        Run("call CamPositionManager CamPositionManager.TriggerRackPosMenu", "wait 3.9");
        Assert.True(menu.activeSelf);
        // 4.1 s after the last call, the menu is hidden.
        Run("wait 0.2");
        Assert.False(menu.activeSelf);
    }

    [Fact]
    public void TheHelpAndTipsPanelsToggleAndLeaveTheLesson()
    {
        Load();
        var lesson = Find("Console_Lesson");
        Run(Settings + "TriggerSettingsDisplay", "call AudioFileDisplay AudioFileDisplay.TriggerDisplay",
            Lessons + "TriggerLesson 1");
        // Opening help closes the lesson, the settings panel and the audio file panel that were
        // opened just before.
        Run("call \"Help Panel\" Dialog.TriggerDisplay");
        Assert.True(Find("Help Content").activeSelf);
        Assert.False(lesson.activeSelf || Find("Settings Panel").activeSelf || Find("Audio File Panel").activeSelf);
        Run("call \"Help Panel\" Dialog.TriggerDisplay");
        Assert.False(Find("Help Content").activeSelf);

        // Tips opened while help is showing replace it.
        Run("call \"Help Panel\" Dialog.TriggerDisplay", "call \"Help Panel\" Dialog.TriggerTipDisplay");
        Assert.True(Find("Tips Content").activeSelf);
        Assert.False(Find("Help Content").activeSelf);
        // With a lesson running and tips showing, the tips call hides the tips and ends the lesson
        // as well.
        Run(Lessons + "TriggerLesson 1", "call \"Help Panel\" Dialog.TriggerTipDisplay");
        Assert.False(Find("Tips Content").activeSelf || lesson.activeSelf);
    }

    [Fact]
    public void TheSettingsSlidersSwitchVRAsymmetricViewBandCursorHighlightAndDeviceView()
    {
        Load();
        var camera = Find("Main Camera").GetComponent<Camera>();
        var asym = Find("Asymmetric Slider").GetComponent<UnityEngine.UI.Slider>();
        Assert.Equal("version: 0.8", Find("Version").GetComponent<UnityEngine.UI.Text>().text);
        // The slider is set to 1 first, so the next assertion shows that turning VR on resets it
        // to 0.
        asym.value = 1;
        Run(Settings + "TriggerVRmode 1");
        Assert.True(Find("VR Objects").activeSelf && asym.gameObject.activeSelf && asym.interactable);
        Assert.Equal(0, asym.value);
        // Full VR turns the desktop camera off. The asymmetric view then turns it back on.
        Assert.False(camera.enabled);
        Run(Settings + "TriggerAsym 1");
        Assert.True(camera.enabled);
        Run(Settings + "TriggerMouseHilight 1");
        Assert.True(Find("Cursor FX").activeSelf);
        Run(Settings + "TriggerVRmode 0.5");  // between: VR and the desktop camera
        Assert.True(Find("VR Objects").activeSelf && camera.enabled);
        Run(Settings + "TriggerVRmode 0");
        Assert.False(Find("VR Objects").activeSelf || asym.gameObject.activeSelf || asym.interactable);
        Assert.True(camera.enabled);

        Run(Settings + "TriggerBand 0");
        Assert.False(Find("Band").activeSelf);
        Run(Settings + "TriggerBand -1");  // any nonzero value: on
        Assert.True(Find("Band").activeSelf);
        Run("call \"Main Camera\" CameraController.VRModeToggle 0");
        // VRModeToggle sets XRSettings.showDeviceView from its argument, both off and on.
        Assert.False(UnityEngine.XR.XRSettings.showDeviceView);
        Run("call \"Main Camera\" CameraController.VRModeToggle 1");
        Assert.True(UnityEngine.XR.XRSettings.showDeviceView);
    }

    [Fact]
    public void TheTooltipShowsOverAControlFadesInFollowsTheMouseAndHides()
    {
        Load();
        var tip = Find("Tooltip");
        var group = tip.GetComponent<CanvasGroup>();
        // The mouse is near the top right corner, so the check at the end of the fade-in shows the
        // tooltip clamped inside.
        Run("mouse 1900 1070", "point chParam1_Mic");
        Assert.Equal(Find("chParam1_Mic").GetComponent<IInputController>().GetTooltipValues()[0], Find("Name").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(0, group.alpha);
        Run("wait 0.5");
        Assert.Equal(0, group.alpha);  // fades in after 0.6 s, over 1 s
        Run("wait 1.2");
        // After 1.7 s in all, past the 0.6 s delay plus 1 s of fading, the fade-in is complete.
        Assert.InRange(group.alpha, 1, 1.1f);
        // Clamped 180 px left and 30 px down from the mouse at (1900, 1070).
        Assert.Equal(new Vector2(1720, 1040), tip.GetComponent<RectTransform>().anchoredPosition);  // kept inside
        Run("mouse 300 200");
        // Away from the edges, the tooltip sits right at the mouse.
        Assert.Equal(new Vector2(300, 200), tip.GetComponent<RectTransform>().anchoredPosition);
        Run("point Full_Studio");
        // Pointing at something that is not a control hides the tooltip at once.
        Assert.Equal(0, group.alpha);
    }

    [Fact]
    public void TheTipsBarSlidesAndAMenuButtonLightsWhileAHandIsInside()
    {
        Load();
        var bar = Find("Tips Bar").GetComponent<TooltipDisplay>();
        Run("call \"Tips Bar\" TooltipDisplay.TriggerDisplay");
        Assert.True(bar.uiSliding);
        // 1.05 s is enough for a slide to finish, and uiSliding clears when it does.
        Run("wait 1.05");
        Assert.False(bar.uiSliding);
        // Shown, the bar rests at y -34. Hidden, as checked after the next call, it rests at y 65.
        Near(new Vector3(0, -34, 0), bar.GetComponent<RectTransform>().anchoredPosition3D);
        Run("call \"Tips Bar\" TooltipDisplay.TriggerDisplay", "wait 1.05");
        Near(new Vector3(0, 65, 0), bar.GetComponent<RectTransform>().anchoredPosition3D);
        Run("call \"Tips Bar\" TooltipDisplay.TriggerDisplay", "frames 5", "call \"Tips Bar\" TooltipDisplay.TriggerDisplay", "wait 1.05");
        Assert.False(bar.uiSliding);  // turned back mid-slide: it goes back and stops
        Near(new Vector3(0, 65, 0), bar.GetComponent<RectTransform>().anchoredPosition3D);

        var button = Find("VR Menu Button").GetComponent<MeshRenderer>();
        Run("touch \"VR Menu Button\" Cursor");
        // The button turns yellow while the cursor is inside it and back to white once the cursor
        // leaves.
        Assert.Equal(Color.yellow, button.material.color);
        Run("leave \"VR Menu Button\" Cursor");
        Assert.Equal(Color.white, button.material.color);
    }
}
