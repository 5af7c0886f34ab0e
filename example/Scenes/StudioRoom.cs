// The studio's room: Full_Studio (the doll house model; dragging on it pans the camera), the
// camera points the keys and lessons send the camera to, the camera triggers a click goes to, and
// the console's pPlane surfaces that control-click or scroll zoom to.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the room: Full_Studio, the named camera points, the click triggers and the two
    /// console planes; StudioOutboard finds Full_Studio by name, so that name must stay as it is.
    /// </summary>
    static void BuildStudioRoom()
    {
        var studio = Obj("Full_Studio");
        // The collider spans 8 x 4 x 8 units around the studio's origin and gives TouchDrag a
        // surface to catch drags on.
        studio.AddComponent<BoxCollider>().size = new Vector3(8, 4, 8);
        studio.AddComponent<TouchDrag>();

        // name, position, rotation (degrees)
        var points = new (string, Vector3, Vector3)[]
        {
            ("StartPos", new Vector3(0, 1.5f, -2), new Vector3(15, 0, 0)),
            ("ConsoleHiPos", new Vector3(0.35f, 1.3f, -0.45f), new Vector3(45, 0, 0)),
            ("ConsoleLowPos", new Vector3(0.35f, 1.0f, -0.35f), new Vector3(30, 0, 0)),
            ("ConsoleLowPos_MST", new Vector3(1.2f, 1.0f, -0.35f), new Vector3(30, 0, 0)),
            ("ConsoleHiOverPos", new Vector3(0.35f, 1.6f, 0.1f), new Vector3(80, 0, 0)),
            ("PatchBayPos", new Vector3(-1.5f, 1.2f, 0.1f), new Vector3(0, 0, 0)),
            ("TapeMachineMain_Pos", new Vector3(2.2f, 1.3f, 0.6f), new Vector3(20, 90, 0)),
            ("TapeMachineSide_Pos", new Vector3(2.8f, 1.3f, 1.4f), new Vector3(20, 180, 0)),
            ("TapeMachineMTR_Pos", new Vector3(2.2f, 1.1f, 1.0f), new Vector3(35, 90, 0)),
            ("BandRoomPos", new Vector3(0, 1.6f, 4), new Vector3(5, 0, 0)),
            ("DollHousePos", new Vector3(-3, 1.6f, -1), new Vector3(40, 0, 0)),
            ("DeskUpperLeft_Pos", new Vector3(1.7f, 1.3f, -0.3f), new Vector3(10, 0, 0)),
            ("DeskLowerLeft_Pos", new Vector3(1.7f, 1.0f, -0.3f), new Vector3(10, 0, 0)),
            ("DeskLowerRight_Pos", new Vector3(2.0f, 1.0f, -0.3f), new Vector3(10, 0, 0)),
        };
        // Each tuple is deconstructed into name, position and turn, and Quaternion.Euler reads the
        // turn in degrees; StartPos's (15, 0, 0), for example, pitches its forward direction 15
        // degrees downward about X.
        foreach (var (name, at, turn) in points)
            Obj(name, null, at).transform.rotation = Quaternion.Euler(turn);

        // Each trigger is a 0.5 x 0.3 x 0.5 box around its position; Console_CamTrigger at (0.35,
        // 0.9, 0.3), for example, covers x 0.1 to 0.6, y 0.75 to 1.05 and z 0.05 to 0.55.
        var triggers = new (string, Vector3)[]
        {
            ("Console_CamTrigger", new Vector3(0.35f, 0.9f, 0.3f)),
            ("Unit_covers_2_CamTrigger", new Vector3(2.0f, 0.8f, 0.2f)),
            ("Unit_covers_3_CamTrigger", new Vector3(1.7f, 0.8f, 0.2f)),
            ("Unit_covers_4_CamTrigger", new Vector3(1.7f, 1.1f, 0.2f)),
            ("Tape_Machine_CamTrigger", new Vector3(2.5f, 1.0f, 1.0f)),
            ("Tape_Machine_Side_CamTrigger", new Vector3(2.8f, 1.0f, 1.2f)),
        };
        foreach (var (name, at) in triggers)
            Add<BoxCollider>(name, null, at).size = new Vector3(0.5f, 0.3f, 0.5f);

        // Both planes are 0.01 thick at height 0.85, so they act as flat surfaces; Strips spans x
        // 0.0 to 0.7 and Master spans x 1.05 to 1.35, so the two never overlap.
        Add<BoxCollider>("pPlane_Strips", null, new Vector3(0.35f, 0.85f, 0.3f)).size = new Vector3(0.7f, 0.01f, 0.6f);
        Add<BoxCollider>("pPlane_Master", null, new Vector3(1.2f, 0.85f, 0.3f)).size = new Vector3(0.3f, 0.01f, 0.6f);
    }
}
