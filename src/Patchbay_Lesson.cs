/*
 * Moves the camera to target 2 and, when the patch points exist, makes two pairs glow, green for
 * one pair and yellow for the other. Each frame it checks whether the first and second entries are
 * connected to the third and fourth. Once both patches are made, all four glows are cleared.
 */
using UnityEngine;

public class Patchbay_Lesson : MonoBehaviour {

    public GameObject[] panels = new GameObject[4];
    // Use this for initialization
    void OnEnable () {
        GameObject.Find("Main Camera").GetComponent<CameraController>().CamTarget(2);
        // The four points are looked up only when the last one exists; otherwise panels keeps its
        // null entries and Update's panels[0] check skips the test.
        if (GameObject.Find("Patchpoint-193") != null)
        {

            panels[0] = GameObject.Find("Patchpoint-11");
            panels[1] = GameObject.Find("Patchpoint-35");
            panels[2] = GameObject.Find("Patchpoint-169");
            panels[3] = GameObject.Find("Patchpoint-193");
            AddMat(panels[0], Color.green);
            AddMat(panels[2], Color.green);
            AddMat(panels[1], Color.yellow);
            AddMat(panels[3], Color.yellow);
        }
    }

    private void OnDisable()
    {
        if (GameObject.Find("Patchpoint-193") != null)
        {
            foreach (GameObject gameObj in panels)
            {
                ClearMat(gameObj);
            }
        }
    }

    private void Update()
    {
        // Expected patches are entry 0 to entry 2 and entry 1 to entry 3, the same pairs coloured
        // alike in OnEnable.
        if(panels[0] && panels[0].GetComponent<PatchpointLogic>().connectedPP == panels[2] && panels[1].GetComponent<PatchpointLogic>().connectedPP == panels[3])
        {
            ClearMat(panels[0]);
            ClearMat(panels[2]);
            ClearMat(panels[1]);
            ClearMat(panels[3]);
        }
    }

    void ClearMat(GameObject obj)
    {
        // Keeps only the first material before removing the glow, the same reduction AddMat makes
        // before adding it.
        Material[] tempMats = new Material[]
            {
                obj.GetComponent<Renderer>().material
            };

        obj.GetComponent<Renderer>().materials = tempMats;

        DestroyImmediate(obj.GetComponent<shaderGlow>());
    }

    void AddMat(GameObject obj, Color color)
    {
        Material[] tempMats = new Material[]
            {
                obj.GetComponent<Renderer>().material
            };
        obj.GetComponent<Renderer>().materials = tempMats;
        
        
        shaderGlow glow = obj.AddComponent<shaderGlow>();
        glow.flashing = true;
        glow.glowMode = shaderGlow.allowedModes.alwaysOn;
        glow.glowColor = color;
        glow.glowIntensity = 5f;
        glow.glowOpacity = 2.0f;
        glow.flashSpeed = 4.0f;
        glow.labelToDisplay = "";
    }
}
