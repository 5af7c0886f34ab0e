/*
 * Steps through lessons stored as children of lessonParent, keeping one child active at a time and
 * its index in currentLesson. Entering a lesson hides GuideParent. It also highlights a console
 * channel strip after a delay, using a coroutine that a new request restarts. It also adds or
 * removes flashing green shaderGlow components on given objects. Dialog calls ExitLesson when its
 * panels toggle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToolTipsGUI : MonoBehaviour
{
    public bool isTipOn;
    public CameraController camController;
    public GameObject lessonParent;
    public GameObject GuideParent;

    public GameObject[] dynParams = new GameObject[] { };
    public int currentLesson;
    IEnumerator shProcess;
    HighlightPlus.HighlightEffect channelHighlight;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    

    public void NextLesson()
    {
        Debug.Log("Lesson Number: "+ currentLesson+"   "+lessonParent.transform.childCount);

        // At the last child, or beyond it, the camera goes to target 0 and every lesson is hidden;
        // the second test then fails, so no lesson opens. With 5 children, currentLesson 4 exits,
        // while currentLesson 3 opens child 4.
        if(currentLesson >= lessonParent.transform.childCount - 1){
            camController.CamTarget(0);
            ExitLesson();
        }
        if (currentLesson < lessonParent.transform.childCount - 1)
        {
            TriggerLesson(currentLesson + 1);
           
        }
       
    }

    public void PreviousLession()
    {
        if (currentLesson > 0)
        {
            TriggerLesson(currentLesson - 1);
        }
    }

    /// <summary>
    /// Hides every lesson first, so only the requested child stays active; index must lie in
    /// 0..childCount-1, or GetChild throws.
    /// </summary>
    public void TriggerLesson(int index)
    {
        ExitLesson();
        lessonParent.SetActive(true);
        lessonParent.transform.GetChild(index).gameObject.SetActive(true);
        GuideParent.SetActive(false);
        currentLesson = index;

    }

    public void ExitLesson()
    {
        for (int i = 0; i < lessonParent.transform.childCount; i++)
        {
            lessonParent.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void ShowHideChannels(bool doShow, int shownCH, float delay)
    {

        // Stops any earlier ShowHide that is still waiting, so only the latest request runs;
        // shProcess keeps its enumerator so that it can be stopped.
        if (shProcess != null)
        {
            StopCoroutine(shProcess);
        }
        shProcess = ShowHide(doShow, shownCH, delay);
        StartCoroutine(shProcess);

    }

    public GameObject scrollObj;

    public IEnumerator ShowHide(bool doShow, int shownCH, float delay)
    {
        GameObject console = GameObject.Find("VAS_12Channel_V2_renamed");
        // Waits for the end of the current frame and then for delay seconds before touching the
        // strip.
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(delay);

        // Adds the highlight to ChannelStrip_11 only while none exists. A doShow of true destroys
        // it, so the next call adds a new one.
        if (!channelHighlight)
        {
                channelHighlight = console.transform.Find("ChannelStrip_11").gameObject.AddComponent<HighlightPlus.HighlightEffect>();
                channelHighlight.SetHighlighted(true);
                channelHighlight.HitFX();
        }
            if (doShow)
            {
            Destroy(channelHighlight);


            }
        
    }

   


    public void GlowComponent(GameObject[] objList,bool active)
    {
        foreach (GameObject g in objList)
        {


            if (g != null)
            {


                if (active)
                {
                    // Sets scrollObj's scrollbar to 1 for each object that starts glowing.
                    scrollObj.GetComponent<Scrollbar>().value = 1;
                    // Keeps only the renderer's first material instance as its sole material; the
                    // same happens when the glow is removed.
                    Material[] mArray = new Material[1];
                    mArray[0] = g.GetComponent<Renderer>().material;
                    g.GetComponent<Renderer>().materials = mArray;
                    shaderGlow s = g.AddComponent<shaderGlow>();
                    s.flashing = true;

                    s.glowMode = shaderGlow.allowedModes.alwaysOn;


                    s.glowColor = Color.green;
                    s.glowIntensity = 5;
                    s.glowOpacity = 2;

                    s.flashSpeed = 4;
                    
                    s.labelToDisplay = "";

                   

                   
                }
                else
                {
                    Material[] mArray = new Material[1];
                    mArray[0] = g.GetComponent<Renderer>().material;
                    g.GetComponent<Renderer>().materials = mArray;
                    // DestroyImmediate removes the glow during this call rather than at the end of
                    // the frame.
                    DestroyImmediate(g.GetComponent<shaderGlow>());
                }
            }
        }

    }
}
