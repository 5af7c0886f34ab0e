// The PUN_Lobby scene: the objects its scripts look up (shared SCENES.md). ConnectToServer connects
// and joins the lobby as the scene starts; the portal takes the connected player on to the studio
// (`call "Studio Portal" ScenePortal_Script.ChangeScene`), as the lobby's own button would.
using UnityEngine;

public static partial class Scenes
{
    static void BuildLobby()
    {
        new GameObject("ConnectToServer").AddComponent<ConnectToServer>();
        new GameObject("Studio Portal").AddComponent<ScenePortal_Script>();
    }
}
