// The studio's console controls: the 12 channel strips, the stereo return and dynamics controls,
// the master section and the monitor select, with the meters the audio nodes fill.
using IOspace2;
using UnityEngine;

public static partial class Scenes
{
    static void BuildStudioControls()
    {
        var console = Obj("VAS_12Channel_V2_renamed");
        for (int n = 1; n <= 12; n++) Strip(console, n);

        // Stereo returns and dynamics units: the builder wires these controls to their nodes.
        var masters = GameObject.Find("Masters");
        var returns = Obj("StRtn Controls", console, new Vector3(0.8f, 0, 0));
        for (int r = 1; r <= 4; r++)
        {
            var node = masters.transform.Find("StRtn Parent/StRtn-" + r).GetComponent<IOnode>();
            var at = Obj("StRtn " + r, returns, new Vector3(0.04f * r, 0, 0));
            string p = "stRtn" + r + "Param_";
            Control<KnobInputController>(p + "Level", at, Z(0), node, ModuleParamType.Ch_Gain);
            Control<KnobInputController>(p + "Pan", at, Z(1), node, ModuleParamType.Pan);
            Control<KnobInputController>(p + "StudioGain", at, Z(2), node, ModuleParamType.Cue_Gain);
            Control<ButtonInputController>(p + "CueA_button", at, Z(3), node, ModuleParamType.Cue_Toggle, 0);
            Control<ButtonInputController>(p + "CueB_button", at, Z(4), node, ModuleParamType.Cue_Toggle, 1);
            Control<ButtonInputController>(p + "Mix_button", at, Z(5), node, ModuleParamType.Mix_Toggle);
            Control<ButtonInputController>(p + "Rec_button", at, Z(6), node, ModuleParamType.Rec_Toggle);
            Control<ButtonInputController>(p + "Mono_button", at, Z(7), node, ModuleParamType.Mono);
        }
        var dynamics = Obj("CompGate Controls", console, new Vector3(1.0f, 0, 0));
        for (int d = 1; d <= 2; d++)
        {
            var node = masters.transform.Find("CompGate Parent/CompGate-" + d).GetComponent<IOnode>();
            var at = Obj("CompGate " + d, dynamics, new Vector3(0.06f * d, 0, 0));
            string p = "compGate" + d + "Param_";
            Control<KnobInputController>(p + "comp_Threshold", at, Z(0), node, ModuleParamType.Threshold, 0);
            Control<KnobInputController>(p + "comp_Attack", at, Z(1), node, ModuleParamType.Attack, 0);
            Control<KnobInputController>(p + "comp_Release", at, Z(2), node, ModuleParamType.Release, 0);
            Control<KnobInputController>(p + "comp_Ratio", at, Z(3), node, ModuleParamType.Ratio);
            Control<KnobInputController>(p + "gate_Threshold", at, Z(4), node, ModuleParamType.Threshold, 1);
            Control<KnobInputController>(p + "gate_Attack", at, Z(5), node, ModuleParamType.Attack, 1);
            Control<KnobInputController>(p + "gate_Release", at, Z(6), node, ModuleParamType.Release, 1);
            Control<KnobInputController>(p + "gate_Gain", at, Z(7), node, ModuleParamType.Ch_Gain);
            Control<ButtonInputController>(p + "CompOn_button", at, Z(8), node, ModuleParamType.Dyn1_2);
            Control<ButtonInputController>(p + "DynIn_button", at, Z(9), node, ModuleParamType.PowerOnOff);
            UiImage("CompGate" + d + "-L", at);   // gain reduction meter
            UiImage("CompGate" + d + "-R", at);   // gate state meter
        }

        // The master section: volume, transport, monitor select (one bus heard at a time).
        var master = Obj("Master Section", console, new Vector3(1.2f, 0, 0));
        Control<KnobInputController>("MSTparam_MasterVolume", master, Z(0));
        Control<ButtonInputController>("MSTparam_Button_Play", master, Z(1));
        Control<ButtonInputController>("MSTparam_Button_Stop", master, Z(2));
        var select = Obj("Monitor_Select_Parent", master, Z(3));
        var buses = new[] { "Monitor Parent/MixBus", "Monitor Parent/RecBus", "Cue MST Parent/CueMaster-1", "Cue MST Parent/CueMaster-2" };
        var labels = new[] { "Mix", "Rec", "CueA", "CueB" };
        var buttons = new GameObject[4];
        for (int i = 0; i < 4; i++)
            buttons[i] = Control<ButtonInputController>("MonitorSelectParam_button_" + labels[i], select, new Vector3(0.02f * i, 0, 0),
                masters.transform.Find(buses[i]).GetComponent<IOnode>(), ModuleParamType.Mix_Toggle).gameObject;
        select.AddComponent<Monitor_Controller>().Buttons = buttons;
    }

    static Vector3 Z(int i) => new Vector3(0, 0, 0.03f * i);

    /// <summary>ChannelStrip_N: AssignParams_Editor wires every control to channel N's nodes by name
    /// (Mic: InputGain; Eq, LF, HF: 4bandEQ; others: TrackVolume) and gives children 0-15 and 17
    /// their parameter types by position; the fader (16) and the nested buttons get theirs here.</summary>
    static void Strip(GameObject console, int n)
    {
        var strip = Obj("ChannelStrip_" + n, console, new Vector3(0.06f * (n - 1), 0, 0));
        strip.AddComponent<AssignParams_Editor>();
        string p = "chParam" + n + "_";
        // 0 Cue_Toggle, 1-2 Aux_Toggle, 3 Insert_Toggle, 4 Insert_PreEQ, 5 Mix_Toggle, 6 Rec_Toggle
        string[] buttons = { "CueA_Button", "Aux1_Button", "Aux2_Button", "InsIN_Button", "InsPre_Button", "Mix_Button", "Rec_Button" };
        for (int i = 0; i < buttons.Length; i++) Control<ButtonInputController>(p + buttons[i], strip, Z(i));
        // 7 Cue_Gain, 8-9 Aux_Gain, 10 EQ_Freq (HF), 11 EQ_Gain (HF), 12-13 EQ_Freq (LF), 14 Pan, 15 Input_Gain
        string[] knobs = { "CueGain", "FXAgain", "FXBgain", "HF_Freq", "HF_Gain", "LF_Freq", "LF_Gain", "Pan", "Mic" };
        for (int i = 0; i < knobs.Length; i++) Control<KnobInputController>(p + knobs[i], strip, Z(7 + i));
        // 16 the fader, at 0 dB (75 of 100)
        Control<SliderInputController>(p + "chFader", strip, Z(16), null, ModuleParamType.Ch_Gain).mSliderPosition = 75;
        // 17 EQ_Toggle
        Control<ButtonInputController>(p + "EqIN_Button", strip, Z(17));
        // The channel meter that InputGain N fills.
        UiImage("Ch-" + n, strip).fillAmount = 0;
        // Nested: AssignParams_Editor leaves their types as set here.
        var keys = Obj("Keys", strip, Z(19));
        Control<ButtonInputController>(p + "CueB_Button", keys, Z(0), null, ModuleParamType.Cue_Toggle, 1);
        Control<ButtonInputController>(p + "Cut_Button", keys, Z(1), null, ModuleParamType.Mute_Toggle);
        Control<ButtonInputController>(p + "Solo_Button", keys, Z(2), null, ModuleParamType.Solo_Toogle);
        for (int b = 1; b <= 8; b++)
            Control<ButtonInputController>(p + "tBus_" + b, keys, Z(2 + b), null, ModuleParamType.Tbus_Toggle, b - 1);
        Control<SwitchInputController>(p + "tBus_Pre", keys, Z(11), null, ModuleParamType.Tbus_Pre);
        Control<SwitchInputController>(p + "tBus_Pan", keys, Z(12), null, ModuleParamType.Tbus_Pan);
        for (int d = 1; d <= 2; d++)
            Control<ButtonInputController>(p + "Dyn" + d + "_Button", keys, Z(12 + d), null, ModuleParamType.Dyn1_2, d);
    }
}
