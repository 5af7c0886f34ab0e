/*
 * While active, sends a four-entry array to ToolTipsGUI.GlowComponent to turn glowing on, then
 * moves the camera to camPos. Disabling sends the same array to turn it off.
 */
using UnityEngine;

using HighlightPlus;
public class MasterSection_Lesson : MonoBehaviour {

    GameObject[] dynParams = new GameObject[] { };
    public GameObject camPos;
    // Use this for initialization
    void OnEnable () {
       
        // Only entries 0 and 3 are filled; 1 and 2 stay null.
        dynParams = new GameObject[4];
        dynParams[0] = GameObject.Find("MonitorSelectParam_button_Mix");
        dynParams[3] = GameObject.Find("MSTparam_MasterVolume");
        
        GameObject.Find("Help Panel").GetComponent<ToolTipsGUI>().GlowComponent(dynParams, true);
        GameObject.Find("Main Camera").GetComponent<CameraController>().NewCameraTarget(camPos);
    }

    private void OnDisable()
    {
        GameObject.Find("Help Panel").GetComponent<ToolTipsGUI>().GlowComponent(dynParams, false);

    }

}
