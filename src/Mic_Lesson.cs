/*
 * While active, moves the camera to target 4 and shows the first child of the "Mic #1" object,
 * hiding it again on disable.
 */
using UnityEngine;

using HighlightPlus;
public class Mic_Lesson : MonoBehaviour {


	// Use this for initialization
	void OnEnable () {
		
		GameObject.Find("Main Camera").GetComponent<CameraController>().CamTarget(4);
		GameObject.Find("Mic #1").transform.GetChild(0).gameObject.SetActive(true);
	}

	private void OnDisable()
	{
        GameObject.Find("Mic #1").transform.GetChild(0).gameObject.SetActive(false);
    }
}
