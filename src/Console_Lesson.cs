/*
 * While active, moves the camera to target 0 and highlights the console with an added
 * HighlightEffect. Disabling returns the camera to target 1, restores the channel display and
 * removes the effect.
 */
using UnityEngine;
using UnityEngine.UI;

using HighlightPlus;

public class Console_Lesson : MonoBehaviour {

    public Transform console;


    void OnEnable()
    {
        GameObject.Find("Main Camera").GetComponent<CameraController>().CamTarget(0);
        console.gameObject.AddComponent<HighlightEffect>().highlighted = true;
    }

    private void OnDisable()
    {
        GameObject.Find("Main Camera").GetComponent<CameraController>().CamTarget(1);
        GameObject.Find("Help Panel").GetComponent<ToolTipsGUI>().ShowHideChannels(true, 11, 0f);
        Destroy(console.gameObject.GetComponent<HighlightEffect>());
    }
}
