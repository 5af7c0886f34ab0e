/*
 * Steps through a lesson where each section makes one control glow and shows its panel, moving on
 * when that control is turned past 60. paramObjs and panels are matched by index and must be
 * equally long. AddMat adds the glow as a shaderGlow component and ClearMat removes it, with
 * currParam tracking which object carries it. currParam becomes null once the last section
 * completes.
 */
using UnityEngine;

public class InputGain_Lesson : LessonCore {

    public GameObject[] panels;
    public GameObject[] paramObjs;
    public GameObject[] CamPos;
    /// <summary>
    /// Update moves on only while this is true; OnEnable sets it false.
    /// </summary>
    public bool didit = true;
    /// <summary>
    /// When true, enabling the lesson starts the audio manager playing.
    /// </summary>
    public bool trigga = true;
    private GameObject currParam;


    // Use this for initialization
    private void OnEnable()
    {
        index = 0;
        didit = false;
        // Section count comes from paramObjs, so LessonCore's Next and Prev stay within it.
        sectionCount = paramObjs.Length;
        TriggerSection(index);
        if (trigga)
        {
            GameObject.FindGameObjectWithTag("AudioManager").GetComponent<DynAudioManager>().Play();
        }
    }

    private void OnDisable()
    {
        ClearMat();
    }

    public override void TriggerSection(int section)
    {
        if (currParam) { ClearMat(); }
        if (didit)
        {
            ClearMat();
        }

        if (section > 0) { OnDisable(); }
        panels[section].SetActive(true);
        // The object is picked by the index field, not the section argument; LessonCore sets index
        // before calling here.
        currParam = paramObjs[index];
        AddMat();
    }

    // Update is called once per frame
    void Update () {
		
        if(currParam != null)
        {
            if (currParam.GetComponent<KnobInputController>())
            {
                // A rotation above 60, e.g. 61, clears this glow, hides this panel and moves the
                // glow and panel on to the next index.
                if (currParam.GetComponent<KnobInputController>().mKnobRotation > 60 && didit)
                {
                    Debug.Log("Val Reached");
                    ClearMat();
                    panels[index].SetActive(false);
                    if (index < panels.GetLength(0) - 1)
                    {
                        index++;
                        currParam = paramObjs[index];
                        panels[index].SetActive(true);
                        AddMat();


                    }
                    else{
                            currParam = null;
                        // After the last knob section the camera returns to target 0; the slider
                        // branch leaves it where it is.
                        GameObject.Find("Main Camera").GetComponent<CameraController>().CamTarget(0);
                    }
                }
            }else if (currParam.GetComponent<SliderInputController>())
            {
                if (currParam.GetComponent<SliderInputController>().mSliderPosition > 60 && didit)
                {
                    ClearMat();
                    panels[index].SetActive(false);
                    if (index < panels.GetLength(0) - 1)
                    {
                        index++;
                        currParam = paramObjs[index];
                        panels[index].SetActive(true);
                        AddMat();


                    }
                    else
                    {
                        currParam = null;
                    }
                }
            }
        }
	}

    void ClearMat()
    {
        if (!currParam) return;   // the lesson has finished
        Material[] tempMats = new Material[]
            {
                currParam.GetComponent<Renderer>().material
            };

        // Renderer.material gives the first material, so the renderer is left with just that one
        // before the glow is removed.
        currParam.GetComponent<Renderer>().materials = tempMats;
        // DestroyImmediate removes the glow at once, so an AddMat later in the same frame does not
        // find the old component still attached.
        DestroyImmediate(currParam.GetComponent<shaderGlow>());
    }

    void AddMat()
    {
        Material[] tempMats = new Material[]
            {
                currParam.GetComponent<Renderer>().material
            };
        currParam.GetComponent<Renderer>().materials = tempMats;
        // Flashing green glow at the same strength settings Patchbay uses, with an empty label.
        shaderGlow glow = currParam.AddComponent<shaderGlow>();
        glow.flashing = true;
        glow.glowMode = shaderGlow.allowedModes.alwaysOn;
        glow.glowColor = Color.green;
        glow.glowIntensity = 5f;
        glow.glowOpacity = 2.0f;
        glow.flashSpeed = 4.0f;
        glow.labelToDisplay = "";
    }
}
