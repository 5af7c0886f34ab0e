/*
 * Slides this RectTransform between two anchored positions on a vertical axis. Each toggle flips
 * uiDisplayed and starts a coroutine that eases the panel toward the target every frame while
 * uiSliding is true. Toggling mid-slide stops the running slide first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TooltipDisplay : MonoBehaviour
{
    public bool uiDisplayed;
    public bool uiSliding;
    public float transitionSpeed;
    private Vector3 closedPos = new Vector3(0,-34,0);
    private Vector3 openPos = new Vector3(0,65,0);


    public void TriggerDisplay()
    {
        StopAllCoroutines();
        if(uiDisplayed == false)
        {
            uiDisplayed = true;
            // Setting uiDisplayed true sends the panel to closedPos (y -34), and false sends it to
            // openPos (y 65).
            StartCoroutine(StartSliding(closedPos));
        }
        else
        {
            uiDisplayed = false;
            StartCoroutine(StartSliding(openPos));
        }
    }

    public IEnumerator StartSliding(Vector3 destPos)
    {
        uiSliding = true;
        float startTime = Time.time; // Time.time contains current frame time, so remember starting point
        float journeyLength = Vector3.Distance(openPos,closedPos); // Check the distance to cover
        // The fraction grows with elapsed time and is applied from the current position, so
        // movement eases out and snaps once it reaches 1. With transitionSpeed 99 over the 99-unit
        // span, that takes one second. The loop stops within 0.0067 units of the target.
        do
        {
            float distCovered = (Time.time - startTime) * transitionSpeed;
            float fracJourney = distCovered / journeyLength; // Get travel path( from 'A' to 'B' ) position value ( 0.0f ~ 1.0f )
            this.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(this.GetComponent<RectTransform>().anchoredPosition3D , destPos, fracJourney); // Move from current position to destination with smooth
            yield return new WaitForEndOfFrame(); // Wait to next frame.
        } while (Vector3.Distance(this.GetComponent<RectTransform>().anchoredPosition3D, destPos) > 0.0067f); // Repeat that, until the destination is nearly reached.

        uiSliding = false;
    }




}
