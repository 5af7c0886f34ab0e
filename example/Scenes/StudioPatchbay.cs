// The studio's patchbay: Patchbay_CamTrigger (Patchbay_Logic makes the 9 x 24 patch points from its
// prefab at start and points them at the audio nodes) and Pbay_Cover, where the bay sits.
using EngineHost;
using UnityEngine;

public static partial class Scenes
{
    static void BuildStudioPatchbay()
    {
        var cover = Obj("Pbay_Cover", null, new Vector3(-1.5f, 1.2f, 0.5f));
        cover.AddComponent<BoxCollider>();

        var bay = Obj("Patchbay_CamTrigger", null, cover.transform.position);
        bay.AddComponent<BoxCollider>();
        var logic = bay.AddComponent<Patchbay_Logic>();
        logic.numRows = 9;
        logic.numCols = 24;
        // Which rows send (true: the point's node routes to the other end): sources, insert sends,
        // direct outs, masters and device outputs; channel inputs, insert returns, stereo returns
        // and device inputs receive.
        logic.inOutArray = new[] { true, false, true, false, true, true, false, false, true };
        logic.pPointScale = 0.01f;
        logic.initX = -0.25f;
        logic.initY = 0.12f;
        logic.initZ = 0;
        logic.colSpace = 0.02f;
        logic.rowSpace = 0.03f;
        logic.panelSpace = 0.02f;
        logic.chordEndScale = 0.01f;
        logic.ppZoffset = new Vector3(0, 0, -0.01f);
        logic.chordZoffset = new Vector3(0, 0, -0.01f);

        var point = Obj("Patchpoint");
        point.tag = "Patchpoint";
        point.AddComponent<MeshRenderer>();
        point.AddComponent<BoxCollider>();
        point.AddComponent<PatchpointLogic>();
        logic.pPointObj = Host.MakePrefab(point);

        var cable = Obj("Patch Cable");
        cable.AddComponent<LineRenderer>();
        logic.PatchCable = Host.MakePrefab(cable);

        var end = Obj("Cord End");
        Obj("Plug", end);                                  // child 0: the cable's end point
        Obj("Bend", end, new Vector3(0, 0, -0.05f));       // child 1: its bezier handle
        logic.ChordEnd = Host.MakePrefab(end);
    }
}
