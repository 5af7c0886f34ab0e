/*
 * While active, moves the camera to target 0 and adds a highlighted HighlightEffect to each of
 * three unit cover objects found by name. Disabling destroys those effects.
 */
using UnityEngine;

using HighlightPlus;
public class OutboardGear_Lesson : MonoBehaviour {


	GameObject[] dynParams = new GameObject[] { };
	HighlightEffect[] highObj;
	// Use this for initialization
	void OnEnable () {
		dynParams = new GameObject[3];
		highObj = new HighlightEffect[3];

		// Objects are found again on every enable, so OnDisable acts on whatever the last enable
		// found.
		dynParams[0] = GameObject.Find("Unit_covers_2_CamTrigger");
		dynParams[1] = GameObject.Find("Unit_covers_3_CamTrigger");
		dynParams[2] = GameObject.Find("Unit_covers_4_CamTrigger");

		GameObject.Find("Main Camera").GetComponent<CameraController>().CamTarget(0);

		dynParams[0].AddComponent<HighlightEffect>().SetHighlighted(true);
		dynParams[1].AddComponent<HighlightEffect>().SetHighlighted(true);
		dynParams[2].AddComponent<HighlightEffect>().SetHighlighted(true);
	}

	private void OnDisable()
	{
		Destroy(dynParams[0].GetComponent<HighlightEffect>());
		Destroy(dynParams[1].GetComponent<HighlightEffect>());
		Destroy(dynParams[2].GetComponent<HighlightEffect>());
	}

}
