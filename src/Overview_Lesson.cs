using UnityEngine;

public class Overview_Lesson : MonoBehaviour {


    // The new parent UI to activate
    public GameObject UITooltipParent;


	// Use this for initialization
	void OnEnable () {

        UITooltipParent.SetActive(true);

        GameObject.Find("Main Camera").GetComponent<CameraController>().CamTarget(0);
        
    }

    private void OnDisable(){
        UITooltipParent.SetActive(false);
        
    }
}
