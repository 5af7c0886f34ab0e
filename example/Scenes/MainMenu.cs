// The MainMenu scene: the objects its scripts look up (shared SCENES.md): the tabs (TabController,
// each tab button switching to its panel), the portal into the studio (ScenePortal_Script, entered
// by the player's head), AnalyticsManager and LicenseManager with its demo panels.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildMainMenu()
    {
        var canvas = Ui("Menu Canvas");
        var tabs = Ui("TabController", canvas).AddComponent<TabController>();
        string[] names = { "Studio", "Lessons", "Settings" };
        tabs.buttons = new Image[names.Length];
        tabs.panels = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            int tab = i;
            tabs.buttons[i] = UiImage(names[i] + " Tab", tabs.gameObject);
            tabs.buttons[i].gameObject.AddComponent<Button>().onClick.AddListener(() => tabs.SwitchTab(tab));
            tabs.panels[i] = Ui(names[i] + " Panel", canvas);
        }

        var portal = Obj("Portal", null, new Vector3(0, 1, 3));
        portal.AddComponent<BoxCollider>().size = new Vector3(1.5f, 2.5f, 0.2f);
        var toStudio = portal.AddComponent<ScenePortal_Script>();
        Ui("Enter Studio", tabs.panels[0]).AddComponent<Button>().onClick.AddListener(toStudio.ChangeScene);

        var player = Obj("XR Rig");
        Add<Camera>("Player head", player, new Vector3(0, 1.6f, 0)).gameObject.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);

        LicenceAndAnalytics(canvas);
    }
}
