/*
 * Makes a networked object follow this client's view. Only the owning client finds the main camera
 * and registers its view with PunManager; for the cursor clone it also turns the line red. Each
 * frame it then copies the pose of the camera, or of the camera's first child when this is the
 * owned cursor.
 */
using UnityEngine;
using Photon.Pun;

public class PunPlayer : MonoBehaviourPun
{
    private PhotonView view;
    private Transform mainCam;

    void Start()
    {
        view = GetComponent<PhotonView>();

        if (view.IsMine)
        {
            mainCam = GameObject.Find("Main Camera").transform;
            PunManager.Instance.pView = view;
            PunManager.Instance.PunID = view.ViewID;
            if (this.name == "CursorHighlight(Clone)")
            {
                transform.GetChild(0).transform.GetComponent<Linefy.Primitives.LinefyCircularPolyline>().polylineProperties.colorMultiplier = Color.red;
                transform.GetChild(0).transform.GetComponent<LineRenderer>().startColor = Color.red;
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        // mainCam is set only on the owning client, so copies of this object on other clients are
        // not moved here.
        if (mainCam != null)
        {
            if (this.name == "CursorHighlight(Clone)" && view.IsMine)
            {
                transform.position = mainCam.GetChild(0).transform.position;
                transform.rotation = mainCam.GetChild(0).transform.rotation;
            }
            else
            {
                transform.position = mainCam.transform.position;
                transform.rotation = mainCam.transform.rotation;

            }
        }
    }
}
