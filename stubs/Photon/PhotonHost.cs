// The host's side of the Photon stand-in: network prefabs and another player's events. Not Photon
// API; in the real game the prefabs sit in a Resources folder and other players are on the server.
using Photon.Pun;
using UnityEngine;

namespace EngineHost
{
    public static partial class Host
    {
        /// <summary>Registers the prefab that PhotonNetwork.Instantiate(name, ...) copies.</summary>
        public static void RegisterNetworkPrefab(string name, GameObject prefab) => PhotonNetwork.Prefabs[name] = prefab;

        /// <summary>Queues an event from another player (actor number sender, not 1, the local
        /// player) for NetworkingClient.EventReceived on the next frame. PunManager's event is code 0
        /// with content new object[] { viewID, objectName, valueString }. Returns false, queuing
        /// nothing, while not connected.</summary>
        public static bool RaisePeerEvent(byte code, object content, int sender = 2)
        {
            if (sender == PhotonNetwork.LocalActor) throw new System.ArgumentException("sender must be another player than 1, the local one");
            if (!PhotonNetwork.IsConnected) return false;
            PhotonNetwork.Enqueue(code, content, sender);
            return true;
        }
    }
}
