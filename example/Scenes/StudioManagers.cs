// The studio's camera and managers: Main Camera with its cursor and param panel, the tooltip,
// LicenseManager (demo panels), AnalyticsManager, PunManager and Param_Manager.
using HighlightPlus;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildStudioCamera()
    {
        // The "MainCamera" tag is what Unity's Camera.main looks for.
        var cam = Obj("Main Camera", null, new Vector3(0, 1.5f, -2));
        cam.tag = "MainCamera";
        var camera = cam.AddComponent<Camera>();
        var cursor = Obj("Cursor", cam);   // child 0: follows the hit point
        var controller = cam.AddComponent<CameraController>();
        controller.cursorFXobj = Obj("Cursor FX", cursor);
        // An in-memory profile, not loaded from an asset.
        controller.hp = ScriptableObject.CreateInstance<HighlightProfile>();
        // Mat makes a new Material on every call, so these are separate instances from
        // Param_Manager's materials of the same names.
        controller.buttonPressed = Mat("Button Pressed");
        controller.buttonOff = Mat("Button Off");
        controller.soloMutePressed = Mat("Solo Mute Pressed");
        controller.soloMuteOff = Mat("Solo Mute Off");
        controller.MonitorSelectPressed = Mat("Monitor Select Pressed");
        controller.MonitorSelectOff = Mat("Monitor Select Off");
        // The doll-house lesson turns the orbit on.
        var orbit = cam.AddComponent<ClickRotateOrbit>();
        orbit.cam = camera;
        // Off until turned on; its camera is set already.
        orbit.enabled = false;

        // The param panel shows the pointed control's value in its child 2.
        var canvas = Ui("Param Canvas");
        // Starts inactive. Children are added as Background, Title, Value, so Value is child 2.
        var panel = Ui("Param Panel", canvas, false);
        UiImage("Background", panel);
        UiText("Title", panel);
        UiText("Value", panel);
        controller.ParamPanel = panel;
    }

    static void BuildStudioManagers()
    {
        var canvas = Ui("Main Canvas");
        // The Main Canvas is 1920 by 1080; the tooltip gets its RectTransform.
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);

        var tip = Ui("Tooltip", canvas);
        tip.AddComponent<CanvasGroup>();
        UiImage("background", tip).GetComponent<RectTransform>().sizeDelta = new Vector2(200, 40);
        var tooltip = tip.AddComponent<Tooltip>();
        tooltip.tooltipName = UiText("Name", tip);
        tooltip.tooltipVal = UiText("Value", tip);
        tooltip.canvasObj = canvas.GetComponent<RectTransform>();

        // The demo panels go on this canvas, inactive.
        LicenceAndAnalytics(canvas);
        var pun = Add<PunManager>("PunManager");
        pun.disButton = Ui("Disconnect Button", canvas);
        pun.disButton.AddComponent<Button>();

        var param = Add<ParamManager>("Param_Manager");
        // Needs BuildStudioCamera to have run first, as BuildStudio orders it. GameObject.Find
        // returns null for a missing or inactive object, and GetComponent would then throw.
        param.cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        param.buttonPressed = Mat("Button Pressed");
        param.buttonOff = Mat("Button Off");
        param.soloMutePressed = Mat("Solo Mute Pressed");
        param.soloMuteOff = Mat("Solo Mute Off");
        param.MonitorSelectPressed = Mat("Monitor Select Pressed");
        param.MonitorSelectOff = Mat("Monitor Select Off");
    }
}
