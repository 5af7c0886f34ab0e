// Stand-in for Photon PUN (Photon.Pun, Photon.Realtime, ExitGames.Client.Photon). Not Photon: a
// game's server is not rebuilt. Everything is in-process with one local player (actor 1):
// connecting succeeds at once, network objects are copies of prefabs the host registered, and
// raised events come back on the next frame; another player's events are given by the host
// (EngineHost.Host.RaisePeerEvent).
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class EventData
    {
        public byte Code;
        public object CustomData;
        /// <summary>Actor number of the player who raised the event.</summary>
        public int Sender;
    }

    public struct SendOptions
    {
        public bool Reliability;
        public static readonly SendOptions SendReliable = new SendOptions { Reliability = true };
    }
}

namespace Photon.Realtime
{
    public enum ReceiverGroup { Others, All }

    public class RaiseEventOptions
    {
        public ReceiverGroup Receivers;
    }

    public class LoadBalancingClient
    {
        public event Action<EventData> EventReceived;

        /// <summary>Calls each handler; one that throws is logged and the others still run.</summary>
        internal void Deliver(EventData data)
        {
            if (EventReceived == null) return;
            foreach (Action<EventData> handler in EventReceived.GetInvocationList())
            {
                try { handler(data); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}

namespace Photon.Pun
{
    public class PhotonView : MonoBehaviour
    {
        public int ViewID { get; set; }
        public bool IsMine { get; internal set; }
    }

    public class MonoBehaviourPun : MonoBehaviour { }

    /// <summary>Active, enabled ones are told when the connection and the lobby are ready.</summary>
    public class MonoBehaviourPunCallbacks : MonoBehaviourPun
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedLobby() { }
    }

    public static class PhotonNetwork
    {
        internal const int LocalActor = 1;
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        static readonly List<EventData> queue = new List<EventData>();
        static int nextViewID = 1001;

        public static bool IsConnected { get; private set; }
        public static LoadBalancingClient NetworkingClient { get; } = new LoadBalancingClient();

        /// <summary>Connects at once and calls OnConnectedToMaster.</summary>
        public static bool ConnectUsingSettings()
        {
            if (IsConnected) return false;
            IsConnected = true;
            Callbacks(c => c.OnConnectedToMaster());
            return true;
        }

        /// <summary>Joins at once and calls OnJoinedLobby.</summary>
        public static bool JoinLobby()
        {
            if (!IsConnected) return false;
            Callbacks(c => c.OnJoinedLobby());
            return true;
        }

        /// <summary>Events not yet delivered are dropped.</summary>
        public static void Disconnect()
        {
            IsConnected = false;
            queue.Clear();
        }

        /// <summary>Copies the prefab registered under the name, owned by the local player with a
        /// new view ID.</summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0)
        {
            if (!IsConnected)
            {
                Debug.LogError("PhotonNetwork.Instantiate: not connected");
                return null;
            }
            if (!Prefabs.TryGetValue(prefabName, out GameObject prefab))
            {
                Debug.LogError("PhotonNetwork.Instantiate: no prefab named " + prefabName);
                return null;
            }
            GameObject copy = UnityEngine.Object.Instantiate(prefab, position, rotation);
            PhotonView view = copy.GetComponent<PhotonView>();
            if (view == null) view = copy.AddComponent<PhotonView>();
            view.ViewID = nextViewID++;
            view.IsMine = true;
            return copy;
        }

        /// <summary>Queues the event for the next frame. Only ReceiverGroup.All reaches this
        /// player; there are no others in-process.</summary>
        public static bool RaiseEvent(byte eventCode, object eventContent, RaiseEventOptions raiseEventOptions, SendOptions sendOptions)
        {
            if (!IsConnected) return false;
            if (raiseEventOptions != null && raiseEventOptions.Receivers == ReceiverGroup.All)
                Enqueue(eventCode, eventContent, LocalActor);
            return true;
        }

        internal static void Enqueue(byte code, object content, int sender) =>
            queue.Add(new EventData { Code = code, CustomData = content, Sender = sender });

        /// <summary>On Host.Reset: disconnected, no queued events, no network prefabs, view IDs anew.</summary>
        static void Reset()
        {
            IsConnected = false;
            queue.Clear();
            Prefabs.Clear();
            nextViewID = 1001;
        }

#pragma warning disable CA2255 // the stand-in hooks itself into the host's frame loop
        [System.Runtime.CompilerServices.ModuleInitializer]
#pragma warning restore CA2255
        internal static void Init()
        {
            EngineHost.Host.FrameStarted += DeliverQueued;
            EngineHost.Host.OnReset += Reset;
        }

        /// <summary>At the start of a frame: delivers the events queued before it.</summary>
        static void DeliverQueued()
        {
            if (queue.Count == 0) return;
            var now = queue.ToArray();
            queue.Clear();
            foreach (var e in now)
                if (IsConnected) NetworkingClient.Deliver(e);
        }

        static void Callbacks(Action<MonoBehaviourPunCallbacks> call)
        {
            foreach (var c in UnityEngine.Object.FindObjectsOfType<MonoBehaviourPunCallbacks>())
            {
                if (!c.isActiveAndEnabled) continue;
                try { call(c); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
