/*
 * Watches a set of buttons, and when one becomes engaged that is not the last engaged one,
 * remembers it and calls UpdateParamVIVE on every other engaged button, so picking a new button
 * switches away from the previous one.
 */
using UnityEngine;
using UnityEngine.Events;

public class Monitor_Controller:MonoBehaviour
{
    public GameObject[] Buttons = new GameObject[5];
    public GameObject lastOn;
    public GameObject selected;
    
    public void Update()
    {
        foreach (GameObject button in Buttons)
        {
            if (button.GetComponent<ButtonInputController>().engaged)
            {
                if (lastOn != button)
                {
                    lastOn = button;
                    CloseButton();
                    // Returning ends the scan, so at most one change is handled per frame.
                    return;
                }
            }
        }
    }

    void CloseButton()
    {
        foreach (GameObject button in Buttons)
        {
            if (button != lastOn)
            {
                if (button.GetComponent<ButtonInputController>().engaged)
                { 
                button.GetComponent<ButtonInputController>().UpdateParamVIVE(gameObject, 0,0,1,true);       
                }
            }
        }
    }
        
}
