// The studio's help and lessons: Help Panel (ToolTipsGUI, Dialog; child 0 the help panel, child 1
// the tips panel) whose lesson parent holds the ten lessons in menu order, with what they show: the
// UI tooltips, the VR Tooltip Canvas (child 1: the channel strip tips), Mic #1 (child 0: its
// highlight) and the doll house particles.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildStudioLessons()
    {
        var canvas = GameObject.Find("Main Canvas");
        var console = GameObject.Find("VAS_12Channel_V2_renamed");

        var help = Ui("Help Panel", canvas);
        var gui = help.AddComponent<ToolTipsGUI>();
        var dialog = help.AddComponent<Dialog>();
        Ui("Help Content", help, false);                                    // child 0
        Ui("Tips Content", help, false);                                    // child 1
        gui.lessonParent = Ui("Lessons", help);
        gui.GuideParent = Ui("Guide", help);
        gui.scrollObj = Ui("Scrollbar", help);
        gui.scrollObj.AddComponent<Scrollbar>();
        gui.camController = GameObject.Find("Main Camera").GetComponent<CameraController>();
        dialog.sourcesPanel = GameObject.Find("AudioFileDisplay").GetComponent<AudioFileDisplay>().displayPanel;

        var vrTips = Obj("VR Tooltip Canvas");
        Obj("Title", vrTips);
        var stripTips = Obj("Channel Strip Tips", vrTips);                  // child 1
        foreach (var name in new[] { "Tip Mic", "Tip EQ", "Tip Pan", "Tip Fader" }) Obj(name, stripTips).SetActive(false);
        Obj("Mic Highlight", Obj("Mic #1", null, new Vector3(0, 1.2f, 4))).SetActive(false);   // child 0
        // The doll house lies 1.5 m ahead of DollHousePos; the lesson's orbit turns about it.
        var particles = Obj("Dollhouse Particles", null, new Vector3(-3, 0.64f, 0.15f));
        particles.SetActive(false);
        GameObject.Find("Main Camera").GetComponent<ClickRotateOrbit>().distance = 1.5f;

        T Lesson<T>() where T : MonoBehaviour
        {
            var go = Ui(typeof(T).Name, gui.lessonParent, false);
            UiText("Text", go, typeof(T).Name.Replace("_", " "));
            return go.AddComponent<T>();
        }
        Lesson<Overview_Lesson>().UITooltipParent = Ui("UI Tooltips", canvas, false);
        Lesson<Console_Lesson>().console = console.transform;
        Lesson<ChannelStrips_Lesson>();
        Lesson<Patchbay_Lesson>();
        Lesson<TapeMachine_Lesson>();
        Lesson<Mic_Lesson>();
        Lesson<Dollhouse_Lesson>().particleObj = particles;
        Lesson<OutboardGear_Lesson>();
        Lesson<MasterSection_Lesson>().camPos = GameObject.Find("ConsoleLowPos_MST");
        var gain = Lesson<InputGain_Lesson>();
        gain.paramObjs = new[] { "chParam1_Mic", "chParam1_HF_Gain", "chParam1_chFader" }
            .Select(n => console.transform.Find("ChannelStrip_1/" + n).gameObject).ToArray();
        gain.panels = new GameObject[3];
        for (int i = 0; i < 3; i++) gain.panels[i] = Ui("Section " + (i + 1), gain.gameObject, false);
        gain.CamPos = new[] { GameObject.Find("ConsoleLowPos") };
    }
}
