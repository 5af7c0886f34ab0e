// The launcher scene: the objects its scripts look up (shared SCENES.md).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// A LauncherUI root gets one named child per field, each with the component that field
    /// expects. Objects and fields are linked here, with no scene file.
    /// </summary>
    static void BuildLauncher()
    {
        var root = new GameObject("LauncherUI");
        var ui = root.AddComponent<LauncherUI>();
        // Local helper: a child of root holding one new component of type T.
        T Child<T>(string name) where T : Component => Add<T>(name, root);
        ui.btnLaunch = Child<Button>("btnLaunch");
        ui.btnUpdate = Child<Button>("btnUpdate");
        ui.btnUpdateLauncher = Child<Button>("btnUpdateLauncher");
        ui.scrl = Child<Scrollbar>("scrl");
        ui.txtUI = Child<Text>("txtUI");
        ui.txtVersionLauncher = Child<Text>("txtVersionLauncher");
        ui.txtStudioVersion = Child<Text>("txtStudioVersion");
        ui.txtUpdateAvailable = Child<Text>("txtUpdateAvailable");
        ui.txtEmail = Child<Text>("txtEmail");
        ui.txtSubscribed = Child<Text>("txtSubscribed");
        ui.txtLoggedIn = Child<Text>("txtLoggedIn");
        ui.txtStatus = Child<Text>("txtStatus");
        ui.inputParent = Obj("inputParent", root);
        // This field takes the button's GameObject, not the Button.
        ui.logoutButton = Child<Button>("logoutButton").gameObject;
        // The launcher-update button starts hidden.
        ui.btnUpdateLauncher.gameObject.SetActive(false);
    }
}
