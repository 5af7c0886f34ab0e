// The XR controllers in the studio: teleport mode on the teleport button, and XRparam grabbing
// console controls (highlight, radial readout, hand poses, knob, button and fader).
using System.Linq;
using EngineHost;
using HighlightPlus;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestStudio;

public class XrTests
{
    const string Right = "xr \"RightHand Controller\" ";

    /// <summary>
    /// Host.FindAny also finds inactive objects, which the hidden rays, poses and panels need.
    /// </summary>
    static GameObject Find(string name) => Host.FindAny(name);
    static IInputController Control(string name) => Find(name).GetComponent<IInputController>();

    [Fact]
    public void TheTeleportButtonShowsTheRayAndHidesItATenthOfASecondAfterRelease()
    {
        Load();
        const string left = "xr \"LeftHand Controller\" ";
        Run(left + "press XR_Controller.teleportationActivationRef");
        Assert.True(Find("Left Teleport Ray").activeSelf);
        // The hand model is hidden while the teleport ray shows.
        Assert.False(Find("Left Hand Model").activeSelf);
        Run(left + "release XR_Controller.teleportationActivationRef");
        float released = Time.time;
        Assert.True(Find("Left Teleport Ray").activeSelf);
        while (Find("Left Teleport Ray").activeSelf && Time.time < released + 1) Host.Frame();
        // The ray hides 0.1 s after release, to within one frame.
        Assert.InRange(Time.time - released, 0.1f - 1e-4f, 0.1f + Time.deltaTime);
        Assert.True(Find("Left Hand Model").activeSelf);
        Find("LeftHand Controller").SetActive(false);   // switched off and on again: the button still works
        Find("LeftHand Controller").SetActive(true);
        Run(left + "press XR_Controller.teleportationActivationRef");
        Assert.True(Find("Left Teleport Ray").activeSelf);
    }

    [Fact]
    public void GrabbingAKnobShowsTheReadoutAndTheKnobPoseAndTurnsItWithTheController()
    {
        Load();
        var knob = Control("chParam1_Mic");
        Run(Right + "hover chParam1_Mic");
        // Hovering adds a HighlightEffect and sets it highlighted.
        Assert.True(knob.GetComponent<HighlightEffect>().highlighted);
        Run(Right + "select chParam1_Mic");
        Assert.True(Find("Right Radial Controller").activeSelf);
        Assert.True(Find("Right Knob Pose").activeSelf);
        // The knob pose is parented to the grabbed knob, and the hand's mesh is hidden while the
        // pose shows.
        Assert.Same(knob.transform, Find("Right Knob Pose").transform.parent);
        Assert.False(Find("Right Hand Model").GetComponent<SkinnedMeshRenderer>().enabled);

        Run(Right + "turn 0 0 10");                     // 10 degrees: 10 steps of 6 on the knob
        Assert.Equal(21f, knob.GetValue());
        // The radial readout's fill equals the knob's radial value.
        Assert.Equal(knob.GetRadialVal(), Find("Right Radial").GetComponent<Image>().fillAmount);
        var tip = knob.GetTooltipValues();
        // Tooltip entry 1 is the value. The label and metric are the knob's fixed texts.
        Assert.Equal(new[] { tip[1], "Input Gain", "dB" },
            new[] { "Right Value", "Right Label", "Right Metric" }.Select(n => Find(n).GetComponent<Text>().text));
        // Turning a grabbed knob sends a haptic impulse to the right controller.
        Assert.Contains(Host.HapticImpulses, h => h.controller.name == "RightHand Controller");
        Run("frames 3");
        Assert.Equal(21f, knob.GetValue());             // held still, it stays

        Run(Right + "deselect chParam1_Mic", Right + "turn 0 0 10");
        // Once released, the knob ignores turns of the controller.
        Assert.Equal(21f, knob.GetValue());
        Assert.True(Find("Right Hand Model").GetComponent<SkinnedMeshRenderer>().enabled);
        Assert.False(Find("Right Radial Controller").activeSelf);
        Assert.False(Find("Right Knob Pose").activeSelf);
        // On release the highlight component is removed, the hand shows again and the readout and
        // pose hide.
        Assert.Null(knob.GetComponent<HighlightEffect>());
    }

    [Fact]
    public void AGrabbedControlKeepsItsHighlightWhenTheHoverEnds()
    {
        Load();
        var knob = Control("chParam1_Mic");
        Run(Right + "hover chParam1_Mic", Right + "select chParam1_Mic", Right + "unhover chParam1_Mic");
        // Ending the hover while the knob is grabbed keeps its highlight.
        Assert.NotNull(knob.GetComponent<HighlightEffect>());
        Run(Right + "deselect chParam1_Mic", Right + "hover chParam1_Pan", Right + "unhover chParam1_Pan");
        // A control that was only hovered loses its highlight when the hover ends.
        Assert.Null(Control("chParam1_Pan").GetComponent<HighlightEffect>());
    }

    [Fact]
    public void AGrabbedButtonTogglesOncePerTriggerPress()
    {
        Load();
        var button = Control("chParam1_Cut_Button");
        const string trigger = "XRparam.device.activateAction";
        Run(Right + "select chParam1_Cut_Button", "frames 2");
        Assert.Equal(0f, button.GetValue());
        Run(Right + "press " + trigger, "frames 3");  // held: one toggle
        Assert.Equal(1f, button.GetValue());
        // Releasing the trigger and pressing it again toggles the button back to 0.
        Run(Right + "release " + trigger, Right + "press " + trigger);
        Assert.Equal(0f, button.GetValue());
        Assert.True(Find("Right Hand Model").GetComponent<SkinnedMeshRenderer>().enabled);   // no pose for a button
    }

    [Fact]
    public void AGrabbedFaderFollowsTheHandWithTheFaderPose()
    {
        Load();
        var fader = Control("chParam1_chFader");
        var hand = Find("RightHand Controller").transform;
        var sphere = Find("Right Sphere").transform;
        // The hand is moved along z until the sphere lines up with the fader, so selecting it does
        // not move the fader.
        hand.position += new Vector3(0, 0, fader.transform.position.z - sphere.position.z);
        Run(Right + "select chParam1_chFader");        // at the hand: it stays (within a step)
        Assert.True(Find("Right Fader Pose").activeSelf);
        Assert.Same(fader.transform, Find("Right Fader Pose").transform.parent);
        Run(Right + "move 0 0 0.04");
        Run("frames 30");                                // the fader closes in on the sphere
        // After 30 frames the fader is within 0.002 of the sphere, which is one step.
        Assert.InRange(sphere.position.z - fader.transform.position.z, -0.002f, 0.002f);
        Assert.InRange(fader.GetValue(), 33f, 37f);     // 0.04 on: 20 steps (0.002, 2 each) down from 75
        Run(Right + "deselect chParam1_chFader");
        Assert.False(Find("Right Fader Pose").activeSelf);
        // On release the fader pose hides and the hand's mesh shows again.
        Assert.True(Find("Right Hand Model").GetComponent<SkinnedMeshRenderer>().enabled);
    }
}
