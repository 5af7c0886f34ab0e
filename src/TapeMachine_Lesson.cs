/*
 * While active, moves the camera to target 3; disabling does nothing.
 */
using UnityEngine;

using HighlightPlus;
public class TapeMachine_Lesson : MonoBehaviour {


    // Use this for initialization
    void OnEnable ()
    {

        GameObject.Find("Main Camera").GetComponent<CameraController>().CamTarget(3);

    }

    private void OnDisable()
    {


    }

}
