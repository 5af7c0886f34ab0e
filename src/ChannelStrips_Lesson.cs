/*
 * While this lesson step is active, the camera moves to target 1, ToolTipsGUI's channel display is
 * changed, and every child under the second child of the VR tooltip canvas is shown. Disabling
 * hides those children and calls ShowHideChannels with true and 11.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using UnityEngine.SceneManagement;

public class ChannelStrips_Lesson : MonoBehaviour {

    public GameObject VRcanvas;
	// Use this for initialization
	void OnEnable ()
    {
        VRcanvas = GameObject.Find("VR Tooltip Canvas");
        GameObject.Find("Main Camera").GetComponent<CameraController>().CamTarget(1);
        GameObject.Find("Help Panel").GetComponent<ToolTipsGUI>().ShowHideChannels(false, 7, 0f);

        for (int i = 0; i < VRcanvas.transform.GetChild(1).transform.childCount; i++)
        {
            VRcanvas.transform.GetChild(1).transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    private void OnDisable()
    {
        // Uses the VRcanvas found in OnEnable, so the step must have been enabled first.
        for (int i = 0; i < VRcanvas.transform.GetChild(1).transform.childCount; i++)
        {
            VRcanvas.transform.GetChild(1).transform.GetChild(i).gameObject.SetActive(false);
        }
        GameObject.Find("Help Panel").GetComponent<ToolTipsGUI>().ShowHideChannels(true, 11, 0f);

    }
}
