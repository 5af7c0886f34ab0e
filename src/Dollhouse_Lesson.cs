/*
 * While active, shows the particle object, moves the camera to target 5 and enables mouse orbiting
 * on it. Disabling reverses these, resets the Full_Studio rotation and returns the camera to
 * target 0.
 */
using UnityEngine;

public class Dollhouse_Lesson : MonoBehaviour {

    public GameObject particleObj;

	// Use this for initialization
	void OnEnable () {
        particleObj.SetActive(true);
        GameObject.Find("Main Camera").GetComponent<CameraController>().CamTarget(5);
        GameObject.Find("Main Camera").GetComponent<ClickRotateOrbit>().enabled = true;
    }

    private void OnDisable()
    {
        particleObj.SetActive(false);
        GameObject.Find("Main Camera").GetComponent<ClickRotateOrbit>().enabled = false;
        GameObject.Find("Full_Studio").transform.rotation = new Quaternion(0, 0, 0, 0);
        GameObject.Find("Main Camera").GetComponent<CameraController>().CamTarget(0);


    }
}
