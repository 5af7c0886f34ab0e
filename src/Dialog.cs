/*
 * Toggles two child panels of this object: child 0 as the main dialog and child 1 as tips, each
 * call flipping that panel's current visibility.
 */
using UnityEngine;

public class Dialog : MonoBehaviour
{
    public GameObject sourcesPanel;
    public void TriggerDisplay()
    {
        // Before toggling, ends any lesson on this object's ToolTipsGUI and hides the settings and
        // sources panels.
        GetComponent<ToolTipsGUI>().ExitLesson();
        GameObject.Find("Settings Parent").transform.GetChild(0).gameObject.SetActive(false);
        sourcesPanel.SetActive(false) ;

        if (!transform.GetChild(0).gameObject.activeInHierarchy)
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }else
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }

    }

    public void TriggerTipDisplay()
    {
        transform.GetChild(0).gameObject.SetActive(false);

        if (!transform.GetChild(1).gameObject.activeInHierarchy)
        {
            transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(1).gameObject.SetActive(false);
            // Closing the tip panel also ends the lesson; opening it first hides child 0.
            GetComponent<ToolTipsGUI>().ExitLesson();
        }
    }

   
}
