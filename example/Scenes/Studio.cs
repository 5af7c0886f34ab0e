// The NewRoom_Vive_12ch (the studio) scene: the objects its scripts look up (shared SCENES.md).
// BuildStudio calls one method per area, each in its own file (example/Scenes/Studio<Area>.cs);
// the small helpers below are shared by all of them.
using System;
using IOspace2;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildStudio()
    {
        BuildStudioRoom();
        BuildStudioCamera();
        BuildStudioManagers();
        BuildStudioAudio();
        BuildStudioControls();
        BuildStudioTransport();
        BuildStudioPatchbay();
        BuildStudioPatchbayXR();
        BuildStudioPun();
        BuildStudioXR();
        BuildStudioPanels();
        BuildStudioLessons();
        BuildStudioOutboard();
    }

    // ---- shared helpers ----

    /// <summary>A new object under parent (null: at the root) at a local position.</summary>
    static GameObject Obj(string name, GameObject parent = null, Vector3 position = default)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>A new object under parent with one component, which it returns.</summary>
    static T Add<T>(string name, GameObject parent = null, Vector3 position = default) where T : Component =>
        Obj(name, parent, position).AddComponent<T>();

    /// <summary>A UI object (RectTransform) under parent.</summary>
    static GameObject Ui(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static Text UiText(string name, GameObject parent, string text = "")
    {
        var t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image UiImage(string name, GameObject parent) => Ui(name, parent).AddComponent<Image>();

    /// <summary>A console control: tag "Parameter", a renderer to light up, its input controller
    /// (which brings its XRSimpleInteractable) and, where given, the node and parameter it drives.
    /// A switch gets its lever (child 0); a knob holds the value of its position.</summary>
    static T Control<T>(string name, GameObject parent, Vector3 position, IOnode module = null,
        ModuleParamType param = default, int subID = 0) where T : IInputController
    {
        var go = Obj(name, parent, position);
        go.tag = "Parameter";
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider>().size = new Vector3(0.02f, 0.02f, 0.02f);
        var c = go.AddComponent<T>();
        if (c is SwitchInputController s) s.switchChild = Obj("Lever", go);
        if (c is KnobInputController k) k.mKnobRotation = 0;   // at 12 o'clock its value is 50
        c.IOmodule = module;
        if (module != null) c.ModuleType = module.ModuleType;
        c.ParamType = param;
        c.mSubID = subID;
        return c;
    }

    /// <summary>A blank (silent) mono clip of that many seconds at the output rate.</summary>
    static AudioClip BlankClip(string name, float seconds) =>
        AudioClip.Create(name, (int)(seconds * AudioSettings.outputSampleRate), 1, AudioSettings.outputSampleRate, false);

    /// <summary>LicenseManager with its demo and demo-expired panels (on canvas), and AnalyticsManager.</summary>
    static void LicenceAndAnalytics(GameObject canvas)
    {
        var license = Add<LicenseManager>("LicenseManager");
        license.demoObj = Ui("Demo Panel", canvas, false);
        UiText("Text", license.demoObj, "Demo version: subscribe to play, load files and patch.");
        license.demoExpObj = Ui("Demo Expired Panel", canvas, false);
        UiText("Text", license.demoExpObj, "The demo has expired.");
        Add<AnalyticsManager>("AnalyticsManager");
    }

    static Material Mat(string name) => new Material(Shader.Find("Standard")) { name = name };
}
