/*
 * Turns settings-panel slider values (floats) into scene changes. The VR switch shows the VR
 * object, resets the asymmetric and cursor-highlight sliders and locks or unlocks them, and swaps
 * the desktop camera. Other handlers toggle the band objects, cursor highlighting and the settings
 * child panel. Start fills in the version label, and the remaining methods launch a bundled
 * executable, load the main menu or open the help page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Diagnostics;

public class SettingsPanel : MonoBehaviour
{

    public GameObject VRobj;
    public GameObject cam;

    public GameObject AsymTog;
    public GameObject MouseHiTog;
    public GameObject LightParent;
    public GameObject BandParent;

    public Text versiontxt;


    public void TriggerVRmode(float input)
    {
        // Any positive value counts as on, so 1 gives true and 0 gives false.
        bool VRbool = input > 0 ? true:false;
        VRobj.SetActive((input > 0 ? true:false));

        // Both sliders are zeroed on every switch, so entering VR mode starts with the asymmetric
        // view and cursor highlight off.
        AsymTog.GetComponent<Slider>().value = 0;
        AsymTog.GetComponent<Slider>().interactable = VRbool;

        MouseHiTog.GetComponent<Slider>().value = 0;
        MouseHiTog.GetComponent<Slider>().interactable = VRbool;

        AsymTog.SetActive((input > 0 ? true:false));
        MouseHiTog.SetActive((input > 0 ? true:false));

        // The desktop camera is on only below 1, so an input such as 0.5 turns on both the VR
        // object and this camera.
        cam.GetComponent<Camera>().enabled = input < 1 ? true:false;
    }

    public void TriggerAsym(float input)
    {
        bool asymbool = input > 0 ? true:false;
        cam.GetComponent<Camera>().enabled = asymbool;

    }


    public void TriggerBand(float input)
    {
        // Convert.ToBoolean treats any nonzero float, including negatives, as true.
        BandParent.SetActive(System.Convert.ToBoolean(input));
    }

    public void TriggerMouseHilight(float input)
    {
        cam.GetComponent<CameraController>().HighlightCursor = (input > 0 ? true:false);
    }

    public void TriggerSettingsDisplay()
    {
        // The check uses activeInHierarchy, so while a parent is inactive the child reads as
        // hidden and is switched on.
        if(this.transform.GetChild(0).gameObject.activeInHierarchy == false)
        {
            this.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            this.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        // This runs once, so the label keeps whatever version LicenseManager.Instance holds at
        // start.
        versiontxt.text = "version: " + LicenseManager.Instance.version.ToString();
    }

    public void ReturnHome()
    {
        Process.Start (Application.persistentDataPath + "/Builds/VAS_Windows/Virtual Studio VR.exe");
    }

    public void JumptoMenu()
    {
        // The load is asynchronous, so the scene changes only after loading completes.
        SceneManager.LoadSceneAsync("MainMenu");
    }
    
    public void GetHelp()
    {
        Application.OpenURL("www.norsavex.com/tutorials");
    }
}
