using UnityEngine;
using UnityEngine.UI;

public class TabController : MonoBehaviour
{
    // Stores all the tab buttons 
    public Image[] buttons;
  
    // Stores all the panels that should be shown or hidden
    public GameObject[] panels;

    // Start is called before the first frame update
    void Start()
    {
        SwitchTab(0);
    }

    public void SwitchTab(int tabIndex)
    {
        for (int i = 0; i < buttons.Length; i++)
        {

            if (i != tabIndex)
            {
                panels[i].SetActive(false);
                buttons[i].color = Color.white;
            }
            else
            {
                panels[tabIndex].SetActive(true);
                buttons[tabIndex].color = Color.gray;
                AnalManager.SendCustomEvent("Main Menu " + panels[tabIndex].name);
            }

            
        }
    }
}
