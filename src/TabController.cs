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

    // Input will be the index of the array
    public void SwitchTab(int input)
    {
        for (int i = 0; i < buttons.Length; i++)
        {

            if (i != input)
            {
                panels[i].SetActive(false);
                buttons[i].color = Color.white;
            }
            else
            {
                panels[input].SetActive(true);
                buttons[input].color = Color.gray;
                AnalManager.SendCustomEvent("Main Menu " + panels[input].name);
            }

            
        }
    }
}
