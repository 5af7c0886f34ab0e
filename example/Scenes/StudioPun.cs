// The studio's shared session: SpawnPlayers with the player and CursorHighlight network prefabs,
// and the disconnect button wired to PunManager (built with the managers in StudioManagers.cs).
using EngineHost;
using Linefy.Primitives;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildStudioPun()
    {
        var pun = GameObject.Find("PunManager").GetComponent<PunManager>();
        pun.disButton.GetComponent<Button>().onClick.AddListener(pun.DisconnectPun);
        pun.isBroadcasting = true;   // control changes are shared from the first one on

        var spawn = Add<SpawnPlayers>("SpawnPlayers");
        spawn.minX = -2;
        spawn.maxX = 2;
        var player = Obj("Player");
        Add<MeshRenderer>("Avatar", player);
        spawn.playerPrefab = NetworkPrefab(player);
        var cursor = Obj("CursorHighlight");
        var ring = Obj("Ring", cursor);   // child 0: the cursor's line
        ring.AddComponent<LinefyCircularPolyline>();
        ring.AddComponent<LineRenderer>();
        spawn.cursorPrefab = NetworkPrefab(cursor);
    }

    /// <summary>Makes go a network prefab (PhotonView, PunPlayer) that PhotonNetwork.Instantiate
    /// copies by its name.</summary>
    static GameObject NetworkPrefab(GameObject go)
    {
        go.AddComponent<PhotonView>();
        go.AddComponent<PunPlayer>();
        Host.RegisterNetworkPrefab(go.name, Host.MakePrefab(go));
        return go;
    }
}
