// Using the patchbay: the camera point the mouse patches from (`j` or a click on the bay goes to
// PatchBayPos; CameraController's transition looks up Console_CamTrigger as it ends), and the
// least an XR controller needs to patch: XR_Patchbay with its interactor, its ActionBasedController
// and the sphere that carries a held cable's free end. (The rest of the XR rig is in StudioXR.cs.)
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

public static partial class Scenes
{
    static void BuildStudioPatchbayXR()
    {
        // Shared with the camera's other points: made here only if no other part made them.
        if (GameObject.Find("PatchBayPos") == null) Obj("PatchBayPos", null, new Vector3(-1.5f, 1.2f, 0.1f));
        if (GameObject.Find("Console_CamTrigger") == null) Obj("Console_CamTrigger", null, new Vector3(0, 1, 0.5f)).AddComponent<BoxCollider>();

        var hand = Obj("XR Patch Controller", null, new Vector3(-1.5f, 1.2f, 0.3f));
        hand.AddComponent<XRBaseInteractor>();
        var patch = hand.AddComponent<XR_Patchbay>();
        patch.device = hand.AddComponent<ActionBasedController>();
        patch.sphere = Obj("Sphere", hand, new Vector3(0, 0, 0.05f));
    }
}
