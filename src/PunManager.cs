/*
 * Shares control changes over Photon. SendPunEvent raises event code 0 carrying the local view ID,
 * a control's object name and a value string. The receive handler, which is subscribed only while
 * the component is enabled, finds controls with the matching tag and name and moves them toward
 * the sent value. pView must be set, which PunPlayer does for the local player, before events are
 * sent or filtered.
 */
using System;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;

public class PunManager : MonoBehaviourPun
{
    public static PunManager Instance;
    public int PunID = 123;
    public PhotonView pView;
    public GameObject disButton;
    public bool isBroadcasting;
    void Awake()
    {
        // The last instance to wake becomes the shared reference used by the event handler and by
        // PunPlayer.
        Instance = this;

        // The disconnect button is shown only if a session is already connected when this object
        // wakes.
        if (PhotonNetwork.IsConnected) disButton.SetActive(true);
        else disButton.SetActive(false);

    }
    void Update()
    {

    }

    void OnEnable()
    {
        PhotonNetwork.NetworkingClient.EventReceived += NetworkingClient_EventRecieved;
    }
    void OnDisable()
    {
        PhotonNetwork.NetworkingClient.EventReceived -= NetworkingClient_EventRecieved;
    }

    private void NetworkingClient_EventRecieved(EventData data)
    {
        // Events with other codes are ignored. The payload order is sender view ID, object name,
        // then value string, matching SendPunEvent.
        if (data.Code != 0) return;
        object[] result = (object[])data.CustomData;
        int senderID = (int)result[0];
        string objName = (string)result[1];
        string value = (string)result[2];
        int val = Convert.ToInt32(value);

        // Receivers are set to All, so this client also gets its own events back; they are skipped
        // here by comparing view IDs.
        if (senderID != PunManager.Instance.pView.ViewID)
        {
            // get the object
            Debug.Log("Network Event Recieved: " + senderID + " " + PunManager.Instance.pView.ViewID + " " + objName + " " + value);
            GameObject[] parameters = GameObject.FindGameObjectsWithTag("Parameter");


            foreach (GameObject g in parameters)
            {
                if (g.name == objName)
                {
                    float currentVal = g.GetComponent<IInputController>().GetValue();
                    Debug.Log("Current Value " + currentVal);
                    float changeVal = 0;
                    if (val > currentVal)
                    {
                        changeVal = val - currentVal;
                        Debug.Log("new val is greater  " + changeVal);
                    }
                    else if (val < currentVal)
                    {
                        changeVal = val - currentVal;
                        Debug.Log("new val is less  " + changeVal);
                    }
                    if (changeVal != 0)
                    {
                        // Gaps larger than one are halved. For example, a current value of 40 and
                        // a sent value of 50 give a change of 10, which is halved to 5. A gap of
                        // 0.5 is applied whole.
                        if (changeVal > 1 || changeVal < -1) changeVal /= 2;
                        g.GetComponent<IInputController>().UpdateParamVIVE(g, 0, 0, changeVal, false);
                        Debug.Log("New Value " + g.GetComponent<IInputController>().GetValue());
                    }

                }
            }
        }
        else Debug.Log("Filtered Network Event Recieved: " + objName + " " + value);

    }


    public void SendPunEvent(string name, string str)
    {
        if (PhotonNetwork.IsConnected)
        {
            object[] eventContent = new object[] { pView.ViewID, name, str };
            RaiseEventOptions raiseEvent = new RaiseEventOptions { Receivers = ReceiverGroup.All };
            Debug.Log("Raise Event Send: " + pView.ViewID + " " + name + " " + str);

            // The event is still logged, but nothing is raised unless isBroadcasting is set.
            if (isBroadcasting)
                PhotonNetwork.RaiseEvent(0, eventContent, raiseEvent, SendOptions.SendReliable);
        }
    }
    

    public void LoadPunLobby()
    {
        PhotonNetwork.Disconnect();
        if(!LicenseManager.Instance.isSubscribed)
        {
            LicenseManager.Instance.DemoError();
            return;
        }
        SceneManager.LoadSceneAsync("PUN_Lobby");
    }

    public void DisconnectPun()
    {
        PhotonNetwork.Disconnect();

    }


}
