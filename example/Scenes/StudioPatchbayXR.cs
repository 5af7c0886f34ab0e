// Patching with an XR controller: the least it needs, XR_Patchbay with its interactor, its
// ActionBasedController and the sphere that carries a held cable's free end. (The rest of the XR
// rig is in StudioXR.cs; PatchBayPos, the camera point the mouse patches from, in StudioRoom.cs.)
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

public static partial class Scenes
{
    static void BuildStudioPatchbayXR()
    {
        var hand = Obj("XR Patch Controller", null, new Vector3(-1.5f, 1.2f, 0.3f));
        hand.AddComponent<XRBaseInteractor>();
        var patch = hand.AddComponent<XR_Patchbay>();
        patch.device = hand.AddComponent<ActionBasedController>();
        patch.sphere = Obj("Sphere", hand, new Vector3(0, 0, 0.05f));
    }
}
