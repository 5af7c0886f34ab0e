// The studio's XR rig: the headset and two controllers. Each controller holds its
// ActionBasedController (trigger), an XRBaseInteractor (the host fires its hover/select events),
// XRparam (grabs console controls: radial readout, hand poses) and XR_Controller (its teleport
// button shows the teleport ray in place of the hand; the scene wires that to its events).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.XR.Interaction.Toolkit;

public static partial class Scenes
{
    static void BuildStudioXR()
    {
        var rig = Obj("XR Rig", null, new Vector3(0, 0, -1));
        var hmd = Obj("HMD", rig, new Vector3(0, 1.6f, 0));
        Hand("Left", rig, hmd, new Vector3(-0.2f, 1.2f, 0.3f));
        Hand("Right", rig, hmd, new Vector3(0.2f, 1.2f, 0.3f));
    }

    /// <summary>The side's controller, "LeftHand Controller" or "RightHand Controller"; its parts'
    /// names start with the side ("Right Radial", ...).</summary>
    static void Hand(string side, GameObject rig, GameObject hmd, Vector3 position)
    {
        var hand = Obj(side + "Hand Controller", rig, position);
        var device = hand.AddComponent<ActionBasedController>();
        hand.AddComponent<XRBaseInteractor>();
        var model = Obj(side + " Hand Model", hand);
        var ray = Obj(side + " Teleport Ray", hand);
        ray.SetActive(false);

        var xp = hand.AddComponent<XRparam>();
        xp.device = device;
        xp.skn = model.AddComponent<SkinnedMeshRenderer>();
        xp.sphere = Obj(side + " Sphere", hand, new Vector3(0, 0, 0.05f));
        xp.radialController = Ui(side + " Radial Controller", hand, false);
        xp.radial = UiImage(side + " Radial", xp.radialController).gameObject;
        xp.radialTxt = UiText(side + " Value", xp.radialController).gameObject;
        xp.radialTxtLabel = UiText(side + " Label", xp.radialController).gameObject;
        xp.radialTxtMetric = UiText(side + " Metric", xp.radialController).gameObject;
        xp.FaderPose = Obj(side + " Fader Pose", hand);
        xp.FaderPose.SetActive(false);
        xp.KnobPose = Obj(side + " Knob Pose", hand);
        xp.KnobPose.SetActive(false);
        xp.rotateTool = new Vector3(0, 0.05f, 0);
        xp.HMD = hmd;

        hand.SetActive(false);  // XR_Controller's fields are set before it is enabled, as a scene's are
        var xc = hand.AddComponent<XR_Controller>();
        xc.baseControllerObj = model;
        xc.teleportationObj = ray;
        xc.teleportationActivationRef = new InputActionReference();
        xc.onTeleportActivate = new UnityEvent();
        xc.onTeleportActivate.AddListener(() => { model.SetActive(false); ray.SetActive(true); });
        xc.onTeleportCancel = new UnityEvent();
        xc.onTeleportCancel.AddListener(() => { ray.SetActive(false); model.SetActive(true); });
        hand.SetActive(true);
    }
}
