// The studio's panels: Settings Parent (SettingsPanel: VR mode, asymmetric view, band, cursor
// highlight, version), the sliding tips bar (TooltipDisplay), the rack position menu
// (CamPositionManager) and a VR menu button (MenuButtonController).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the settings panel, tips bar, rack position menu and VR menu button; Main Canvas and
    /// Main Camera are looked up by name, so both must exist before this runs, or Find returns
    /// null.
    /// </summary>
    static void BuildStudioPanels()
    {
        var canvas = GameObject.Find("Main Canvas");

        var settings = Ui("Settings Parent", canvas).AddComponent<SettingsPanel>();
        var panel = Ui("Settings Panel", settings.gameObject, false);   // child 0
        settings.AsymTog = Ui("Asymmetric Slider", panel, false);
        // Each of the two settings sliders gets a Slider whose interactable is false, so pointer
        // input cannot move it directly.
        settings.AsymTog.AddComponent<Slider>().interactable = false;
        settings.MouseHiTog = Ui("Cursor Highlight Slider", panel, false);
        settings.MouseHiTog.AddComponent<Slider>().interactable = false;
        settings.versiontxt = UiText("Version", panel);
        settings.VRobj = Obj("VR Objects");
        // VR Objects starts inactive, so nothing under it shows until something activates it.
        settings.VRobj.SetActive(false);
        settings.cam = GameObject.Find("Main Camera");
        settings.LightParent = Obj("Lights");
        settings.BandParent = Obj("Band", null, new Vector3(0, 0, 4));

        var tips = Ui("Tips Bar", canvas).AddComponent<TooltipDisplay>();
        // A y of 65 places the tips bar 65 units above its anchor.
        tips.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 65, 0);
        tips.transitionSpeed = 99;

        var rack = Add<CamPositionManager>("CamPositionManager");
        rack.menuObj = Ui("Rack Position Menu", canvas, false);

        var menuButton = Obj("VR Menu Button", null, new Vector3(-0.5f, 1.2f, -1.5f));
        menuButton.AddComponent<MeshRenderer>();
        menuButton.AddComponent<BoxCollider>();
        menuButton.AddComponent<MenuButtonController>();
    }
}
