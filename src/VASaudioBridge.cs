/*
 * Turns text control messages into parameter writes on audio components in the Unity scene.
 * BridgeInput2 splits each message on underscores. It reads the channel or device number from the
 * first token and the new value from the last token, then follows a fixed child path under the
 * "AudioSystem-1" object to reach the component to change. Its sections are separate if-blocks
 * keyed on substrings, so one message runs every block whose key it contains, in source order.
 * Most numeric values arrive on a -137 to 137 scale and are rescaled to each field's range. Every
 * call looks the scene objects up again; nothing is cached.
 */
using UnityEngine;

/// <summary>
/// Has only static methods and no fields, so calls need no instance and carry no state from one
/// message to the next.
/// </summary>
public class VASaudioBridge
{
    public static void BridgeInput(string message)
    {
    }
    /// <summary>
    /// The message must not be null, since Contains is called on it at once. Matching is ordinal
    /// and case-sensitive. A token that does not parse makes int.Parse, float.Parse or bool.Parse
    /// throw. A scene object that is not found makes the chained .transform or .gameObject access
    /// throw. In either case the writes that came before the failure stay applied. float.Parse
    /// follows the current culture's decimal separator.
    /// </summary>
    public static void BridgeInput2(string message)
    {

        // Channel-strip messages. Every target here is under console child 0, in the strip whose
        // child index is channelSelect. Within a strip the code reads the Fader from child 0, the
        // EQ4band from child 1 and the FaderPanBus from child 4.
        if (message.Contains("chParam"))
        {
            string[] inputString = message.Split('_');
            // Drops the seven letters of "chParam" from the first token and makes the number
            // zero-based. For example, "chParam3" gives 3 - 1 = 2.
            int channelSelect = int.Parse(inputString[0].Substring(7))-1;
            // Shared by the sub-blocks below; each one overwrites it before use.
            float paramValue = 0.0f;
            //Gain
            GameObject target;
            // Because matching is case-sensitive, lowercase "gain" catches FXAgain and FXBgain,
            // while EQ messages with "_Gain" only enter this block if they also hold one of these
            // keys.
            if (message.Contains("_Mic") || message.Contains("gain") || message.Contains("CueGain"))
            {
                // Maps -137..137 linearly onto 0..1. For example, -137 gives 0, 0 gives (0 + 137)
                // / 274 = 0.5, and 137 gives 1.
                paramValue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0)-1]) - (float)-137) * 1f / 274);
                // Mic gain lives on the strip's first child; aux and cue gains live on the bus
                // component in child 4.
                if (message.Contains("_Mic"))
                {
                    target = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(0).gameObject;
                }
                else
                {
                    target = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(4).gameObject;
                }
                if (message.Contains("_Mic")) { target.GetComponent<Rallenix.Fader>().Gain = paramValue; }
                if (message.Contains("FXAgain")) { target.GetComponent<Rallenix.FaderPanBus>().auxGainA = paramValue; }
                if (message.Contains("FXBgain")) { target.GetComponent<Rallenix.FaderPanBus>().auxGainB = paramValue; }
                if (message.Contains("CueGain")) { target.GetComponent<Rallenix.FaderPanBus>().cueGain = paramValue; }
            }

            //input bools
            if (message.Contains("_Button") || message.Contains("_button"))
            {
                // EQ in/out is the one toggle kept on the EQ4band in child 1; every other toggle
                // goes to the FaderPanBus in child 4.
                if (message.Contains("_EqIN"))
                {
                    target = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild
                    (0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(1).gameObject;
                }
                else
                {
                    target = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild
                    (0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(4).gameObject;
                }
                // The last token is read with bool.Parse, which accepts "True" or "False" in any
                // letter case and throws on anything else.
                if (message.Contains("_Mix")) { target.GetComponent<Rallenix.FaderPanBus>().MixOn = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (message.Contains("_Rec")) { target.GetComponent<Rallenix.FaderPanBus>().RecOn = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (message.Contains("_EqIN")) { target.GetComponent<EQ4band>().EQin = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (message.Contains("_InsPre")) { target.GetComponent<Rallenix.FaderPanBus>().InsPre = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (message.Contains("_InsIN")) { target.GetComponent<Rallenix.FaderPanBus>().InsSndRtn = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (message.Contains("_CueA")) { target.GetComponent<Rallenix.FaderPanBus>().cueOn[0] = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (message.Contains("_CueB")) { target.GetComponent<Rallenix.FaderPanBus>().cueOn[1] = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                // The aux slot comes from the second-to-last token: its first three characters are
                // skipped, the rest is parsed as an integer, and 1 is subtracted to get a
                // zero-based index.
                if (message.Contains("_FX")) { target.GetComponent<Rallenix.FaderPanBus>().auxOn[int.Parse(inputString[inputString.GetLength(0)-2].Substring(3))-1] = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (message.Contains("_Cut")) { target.GetComponent<Rallenix.FaderPanBus>().Mute = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (message.Contains("_Solo")) { target.GetComponent<Rallenix.FaderPanBus>().SoloOn = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
            }

            //bus/pan/master Fader
            if (message.Contains("chFader")) {
                // The main fader uses a 0..100 input scale instead of ±137. For example, 50 gives
                // 0.5 and 100 gives 1.
                paramValue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)0) * 1f / 100);
                target = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(4).gameObject;
                target.GetComponent<Rallenix.FaderPanBus>().Gain = paramValue;
            }
            // The outer test matches any "Pan", but only "_Pan" writes. The value maps -137..137
            // to -1..1: -137 gives -1, 0 gives 0, and 137 gives 1.
            if (message.Contains("Pan"))
            {
                paramValue = -1.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 2f / 274);
                target = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(4).gameObject;
                if (message.Contains("_Pan"))
                {
                    target.GetComponent<Rallenix.FaderPanBus>().PanAmount = paramValue;
                }
            }

            //Eq Param
            if (message.Contains("_Gain") || message.Contains("_Q") || message.Contains("_Freq")) {
                // All EQ parameters target the EQ4band on strip child 1.
                target = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(1).gameObject;
                if (message.Contains("_Q"))
                {
                    // Q is rescaled to 0..1 and is stored only for the two mid bands; HF or LF Q
                    // messages compute the value but write nothing.
                    paramValue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
                    if (message.Contains("HMF")) { target.GetComponent<EQ4band>().Resonance_HM = paramValue; }
                    if (message.Contains("LMF")) { target.GetComponent<EQ4band>().Resonance_LM = paramValue; }
                }
                if (message.Contains("_Gain"))
                {
                    // Bands are told apart by substring. "HF" does not occur inside "HMF" and "LF"
                    // does not occur inside "LMF", so each message writes only its own band. The
                    // gain is rescaled to -1..1.
                    if (message.Contains("HF") || message.Contains("HMF") || message.Contains("LMF") || message.Contains("LF")) {
                        paramValue = -1.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 2f / 274);
                        if (message.Contains("HF")) { target.GetComponent<EQ4band>().AdditiveGain_HF = paramValue; }
                        if (message.Contains("HMF")) { target.GetComponent<EQ4band>().AdditiveGain_HM = paramValue; }
                        if (message.Contains("LMF")) { target.GetComponent<EQ4band>().AdditiveGain_LM = paramValue; }
                        if (message.Contains("LF")) { target.GetComponent<EQ4band>().AdditiveGain_LF = paramValue; }
                    }
                }
                if (message.Contains("_Freq"))
                {
                    if (message.Contains("HF"))
                    {
                        // Frequency maps -137..137 onto 50..12000. For example, 0 gives 50 + 137 ×
                        // 11950 / 274 = 6025.
                        paramValue = 50f + (((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 11950f) / 274);
                        target.GetComponent<EQ4band>().Frequency_HF = paramValue;
                    }
                    if (message.Contains("HMF"))
                    {
                        paramValue = 50f + (((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 11950f) / 274);
                        target.GetComponent<EQ4band>().Frequency_HM = paramValue;
                    }
                    if (message.Contains("LMF"))
                    {
                        paramValue = 50f + (((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 11950f) / 274);
                        target.GetComponent<EQ4band>().Frequency_LM = paramValue;
                    }
                    if (message.Contains("LF"))
                    {
                        paramValue = 50f + (((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 11950f) / 274);
                        target.GetComponent<EQ4band>().Frequency_LF = paramValue;
                    }
                }
            }
        }

        //Stereo Return
        if (message.Contains("stRtn") && message.Contains("Param_")) {
            string[] inputString;
            // First splits on capital 'P', so the first piece is everything before "Param". For
            // "stRtn2Param_Level_10" that is "stRtn2"; Substring(5) skips "stRtn" and leaves "2",
            // which becomes index 1.
            inputString = message.Split('P');
            int channelSelect = int.Parse(inputString[0].Substring(5))-1;
            // Re-splits on underscores so the last token is the value.
            inputString = message.Split('_');
            float paramValue = 0.0f;
            // Button messages carry a bool, so the 0..1 rescale is skipped and paramValue stays 0.
            // The boolean branches parse the token themselves.
            if(!message.Contains("button"))
            {
                paramValue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
            }

            // Stereo returns are the children of "StRtn Parent" under console child 1, indexed by
            // channelSelect.
            GameObject Return = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(1).gameObject.transform.Find("StRtn Parent").gameObject.transform.GetChild(channelSelect).gameObject;
            // Level and StudioGain both take the shared 0..1 value.
            if (message.Contains("Level")){
                Return.GetComponent<StereoReturn>().gain = paramValue;
            }
            if(message.Contains("StudioGain"))
            {
                Return.GetComponent<StereoReturn>().cueGain = paramValue;
            }
            if (message.Contains("Pan"))
            {
                // Pan is rescaled to -1..1 from the raw token, not from paramValue.
                Return.GetComponent<StereoReturn>().PanAmount = -1.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 2f / 274);
            }
            if (message.Contains("Width"))
            {
                // Width maps -137..137 onto 0..2, so a centred 0 gives 1.
                Return.GetComponent<StereoReturn>().Width = (0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 2f / 274));
            }
            if (message.Contains("CueA"))
            {
                Return.GetComponent<StereoReturn>().cueOn[0] = (bool.Parse(inputString[inputString.GetLength(0) - 1]));
            }
            if (message.Contains("CueB"))
            {
                Return.GetComponent<StereoReturn>().cueOn[1] = (bool.Parse(inputString[inputString.GetLength(0) - 1]));
            }
            if (message.Contains("Rec"))
            {
                Return.GetComponent<StereoReturn>().RecOn = (bool.Parse(inputString[inputString.GetLength(0) - 1]));
            }
            if (message.Contains("Mix"))
            {
                Return.GetComponent<StereoReturn>().MixOn = (bool.Parse(inputString[inputString.GetLength(0) - 1]));
            }
            if (message.Contains("Mono"))
            {
                Return.GetComponent<StereoReturn>().monoOn = (bool.Parse(inputString[inputString.GetLength(0) - 1]));
            }
            if (message.Contains("Lcut"))
            {
                Return.GetComponent<StereoReturn>().Lcut = (bool.Parse(inputString[inputString.GetLength(0) - 1]));
            }
            if (message.Contains("Rcut"))
            {
                Return.GetComponent<StereoReturn>().Rcut = (bool.Parse(inputString[inputString.GetLength(0) - 1]));
            }
        }

        //CompGate
        if (message.Contains("compGate") && message.Contains("Param_"))
        {
            string[] inputString;
            // Same two-pass split as the stereo return. Substring(8) skips the eight letters of
            // "compGate" before the digits.
            inputString = message.Split('P');
            int channelSelect = int.Parse(inputString[0].Substring(8))-1;
            inputString = message.Split('_');
            float paramValue = 0.0f;
            // Toggle messages leave paramValue at 0; the CompOn, GateOn and DynIn branches parse
            // the bool directly.
            if (!message.Contains("button"))
            {
                paramValue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
            }

            // Dynamics units are the children of "CompGate Parent" under console child 1.
            GameObject compGate = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(1).gameObject.transform.Find("CompGate Parent").gameObject.transform.GetChild(channelSelect).gameObject;
            //Input
            if (message.Contains("_comp_Gain"))
            {
                // All six continuous parameters take the shared 0..1 value with no further
                // scaling.
                compGate.GetComponent<CompGate>().compOutputGain = paramValue;
            }
            if (message.Contains("_comp_Release"))
            {
                compGate.GetComponent<CompGate>().compRelease = paramValue;
            }
            if (message.Contains("_comp_Threshold"))
            {
                compGate.GetComponent<CompGate>().compThreshold = paramValue;
            }
            if (message.Contains("_gate_Gain"))
            {
                compGate.GetComponent<CompGate>().gateOutputGain = paramValue;
            }
            if (message.Contains("_gate_Release"))
            {
                compGate.GetComponent<CompGate>().gateRelease = paramValue;
            }
            if (message.Contains("_gate_Threshold"))
            {
                compGate.GetComponent<CompGate>().gateThreshold = paramValue;
            }
            if (message.Contains("_CompOn"))
            {
                compGate.GetComponent<CompGate>().CompOn = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
            if (message.Contains("_GateOn"))
            {
                compGate.GetComponent<CompGate>().GateOn = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
            if (message.Contains("_DynIn"))
            {
                compGate.GetComponent<CompGate>().DynOn = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
        }

        //Rec/Mix/Cue Group
        if (message.Contains("sendMSTParam"))
        {
            // Group-master gains for bus, aux and cue masters.
            string[] inputString;
            int channelSelect = 0;
            inputString = message.Split('_');
            float paramValue = 0.0f;
            // Every message in this block is treated as numeric and mapped to 0..1; a non-number
            // in the last token throws.
            paramValue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
            if (!message.Contains("Cue"))
            {
                // Only the final character of the second token is read, so the channel is a single
                // digit. A token ending in 3 gives index 2. Cue messages skip this because CueA
                // and CueB set their own index below.
                channelSelect = int.Parse(inputString[1].Substring(inputString[1].Length - 1))-1;
            }

            // The tests run in order, so a later match overrides an earlier one: Aux wins over
            // Bus, and Cue wins over both and also fixes the channel to 0 for CueA or 1 for CueB.
            string busType = " ";
            if (message.Contains("Bus")) { busType = "Bus"; }
            if (message.Contains("Aux")) { busType = "Aux"; }
            if (message.Contains("CueA")) { busType = "Cue"; channelSelect = 0; }
            if (message.Contains("CueB")) { busType = "Cue"; channelSelect = 1; }

            // Looks up "<busType> MST Parent" under console child 1 and sets the gain on its
            // channelSelect-th child.
            GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(1).gameObject.transform.Find(busType+" MST Parent").gameObject.transform.GetChild(channelSelect).gameObject.GetComponent<IOspace2.GroupAudioClass>().gain = paramValue;
        }

        //Routing Options
        if (message.Contains("tBus_"))
        {
            string[] inputString;
            inputString = message.Split('_');
            // Drops seven characters from the first token and makes the number zero-based, as in
            // the channel-strip block.
            int channelSelect = int.Parse(inputString[0].Substring(7))-1;
            // Int form of the flag for fields stored as 0/1. Only the exact text "True" gives 1;
            // unlike bool.Parse, "true" gives 0.
            int intBuild;
            //boolean Conversion
            if (inputString[inputString.GetLength(0) - 1] == "True") { intBuild = 1; }
            else { intBuild = 0; }

            GameObject target = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(4).gameObject;
            // A plain bus assignment is any tBus message without Pre, Pan or _D. Its third token
            // is the 1-based bus number, so "3" writes trackBusOn[2].
            if (!message.Contains("Pre") && !message.Contains("Pan") && !message.Contains("_D"))
            {
                target.GetComponent<Rallenix.FaderPanBus>().trackBusOn[int.Parse(inputString[2]) - 1] = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
            if (message.Contains("Pre")) { target.GetComponent<Rallenix.FaderPanBus>().preFaderOn = intBuild; }
            if (message.Contains("Pan")) { target.GetComponent<Rallenix.FaderPanBus>().panOn = intBuild; }
            // When switched on, DynOnNum takes the number that follows the first character of the
            // third token. When switched off, it is set to 0.
            if (message.Contains("_D")) { if (intBuild == 1) { intBuild = int.Parse(inputString[2].Substring(1)); } target.GetComponent<Rallenix.FaderPanBus>().DynOnNum = intBuild; }
        }

        //Monitor Select Parameters
        if (message.Contains("MonitorSelectParam"))
        {
            string[] inputString;
            // The second-to-last token names the monitor selection, such as "Mix", "Rec", "CueA"
            // or "CueB".
            inputString = message.Split('_');
            GameObject busParam = null;
            Debug.Log(inputString[inputString.Length - 2]);
            // For a "None" selection, busParam stays null, so the later writes that use it only
            // run for messages that also hold _Mix, _Rec, CueA or CueB.
            if (!message.Contains("None"))
            {
                if (!message.Contains("Cue"))
                {
                    // Mix and Rec selections resolve to "<name>Bus" under "Monitor Parent".
                    busParam = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(1).gameObject.
                    transform.Find("Monitor Parent").gameObject.transform.Find(inputString[inputString.Length - 2] + "Bus").gameObject;
                }
                else
                {
                    string busCue;
                    // CueA selects CueMaster-1; any other cue selection selects CueMaster-2.
                    if(message.Contains("CueA")) { busCue = "CueMaster-1"; }
                    else { busCue = "CueMaster-2"; }
                    busParam = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(1).gameObject.
                    transform.Find("Cue MST Parent").gameObject.transform.Find(busCue).gameObject;
                    Debug.Log(busParam);
                }
            }
            // Works like radio buttons: every engaged button whose name lacks the selected token
            // is released before the new selection is applied.
            ButtonInputController[] monitorButtons = GameObject.Find("Monitor_Select_Parent").gameObject.GetComponentsInChildren<ButtonInputController>();
            foreach (ButtonInputController obj in monitorButtons)
            {
                if (!obj.gameObject.name.Contains(inputString[inputString.Length - 2]) && obj.engaged == true)
                {
                    Debug.Log(obj.gameObject.name.Contains(inputString[inputString.GetLength(0)-2]));
                    obj.engaged = false;
                    // Released buttons move 0.001 along their local z axis and take the
                    // MonitorSelectOff material from the ParamManager on "Param_Manager".
                    obj.transform.Translate(0f, 0f, 0.001f, Space.Self);
                    obj.gameObject.GetComponent<Renderer>().material = GameObject.Find("Param_Manager").GetComponent<ParamManager>().MonitorSelectOff;
                    // Each != test is true when exactly one of the message and the released button
                    // mentions that bus, and it then turns off the other buses' outputs. For a Mix
                    // message releasing a Rec button, the first two tests together turn off Rec,
                    // Mix and both cue masters.
                    if(message.Contains("_Mix") != obj.name.Contains("_Mix"))
                    {
                        GameObject.Find("Monitor Parent").transform.Find("RecBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-1").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-2").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                    }
                    if (message.Contains("_Rec") != obj.name.Contains("_Rec"))
                    {
                        GameObject.Find("Monitor Parent").transform.Find("MixBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-1").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-2").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                    }
                    if (message.Contains("CueA") != obj.name.Contains("CueA"))
                    {
                        GameObject.Find("Monitor Parent").transform.Find("MixBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Monitor Parent").transform.Find("RecBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-2").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                    }
                    if (message.Contains("CueB") != obj.name.Contains("CueB"))
                    {
                        GameObject.Find("Monitor Parent").transform.Find("MixBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Monitor Parent").transform.Find("RecBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-1").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                    }
                    // A "None" selection turns off all four monitor sources.
                    if (message.Contains("None"))
                    {
                        GameObject.Find("Monitor Parent").transform.Find("MixBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Monitor Parent").transform.Find("RecBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-1").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-2").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                    }
                }
            }
            // Runs after the loop, so the selected bus's output is written last. This overrides
            // any off-switch the loop applied to it, including switching it off when the last
            // token is False.
            if (message.Contains("_Mix"))
            {
                busParam.GetComponent<IOspace2.GroupAudioClass>().toOutput = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
            if (message.Contains("_Rec"))
            {
                busParam.GetComponent<IOspace2.GroupAudioClass>().toOutput = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
            if (message.Contains("CueA"))
            {
                busParam.GetComponent<IOspace2.GroupAudioClass>().toOutput = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
            if (message.Contains("CueB"))
            {
                busParam.GetComponent<IOspace2.GroupAudioClass>().toOutput = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
        }
        //LA3A
        if (message.Contains("LA3A"))
        {
            string[] inputString;
            inputString = message.Split('_');
            // Reads the characters from index 9 of the first token as the device number. It is not
            // decremented because it names the object "Device LA3A_<n>" rather than indexing a
            // child.
            int deviceNumber = int.Parse(inputString[0].Substring(9));
            Debug.Log("Result " + deviceNumber.ToString());
            float paramValue = 0.0f;
            GameObject device = null;

            // Both LA3A parameters use the 0..1 value. Gain drives the compressor's InputGain and
            // PeakReduction drives its Threshold.
            paramValue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
            device = GameObject.Find("AudioSystem-1").transform.Find("Devices Parent").gameObject.transform.Find("Device LA3A_" + deviceNumber.ToString()).gameObject;

            if (message.Contains("_Gain"))
            { device.GetComponent<Rallenix.Compressor>().InputGain = paramValue; }
            if (message.Contains("_PeakReduction"))
            { device.GetComponent<Rallenix.Compressor>().Threshold = paramValue; }
        }
        //LA2A
        if (message.Contains("LA2A"))
        {
            string[] inputString;
            inputString = message.Split('_');
            // Same layout as the LA3A block, with the "Device LA2A_<n>" object name. A message
            // holding both keys would run both blocks.
            int deviceNumber = int.Parse(inputString[0].Substring(9));
            Debug.Log("Result " + deviceNumber.ToString());
            float paramValue = 0.0f;
            GameObject device = null;

            paramValue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
            device = GameObject.Find("AudioSystem-1").transform.Find("Devices Parent").gameObject.transform.Find("Device LA2A_" + deviceNumber.ToString()).gameObject;

            if (message.Contains("_Gain"))
            { device.GetComponent<Rallenix.Compressor>().InputGain = paramValue; }
            if (message.Contains("_PeakReduction"))
            { device.GetComponent<Rallenix.Compressor>().Threshold = paramValue; }
        }
        //TubeTech
        if (message.Contains("TubeTekParam"))
        {
            string[] inputString;
            inputString = message.Split('_');
            // Substring(12) skips the twelve letters of "TubeTekParam". The matching scene object
            // is spelled "Device TubeTech_<n>", unlike the message key.
            int deviceNumber = int.Parse(inputString[0].Substring(12));
            Debug.Log("Result " + deviceNumber.ToString());
            float paramValue = 0.0f;
            GameObject device = null;

            paramValue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
            device = GameObject.Find("AudioSystem-1").transform.Find("Devices Parent").gameObject.transform.Find("Device TubeTech_" + deviceNumber.ToString()).gameObject;

            // Gain, Threshold, Attack and Release all take the shared 0..1 value.
            if (message.Contains("_Gain"))
            { device.GetComponent<Rallenix.Compressor>().InputGain = paramValue; }
            if (message.Contains("_Threshold"))
            { device.GetComponent<Rallenix.Compressor>().Threshold = paramValue; }
            if (message.Contains("_Attack"))
            { device.GetComponent<Rallenix.Compressor>().Attack = paramValue; }
            if (message.Contains("_Release"))
            { device.GetComponent<Rallenix.Compressor>().Release = paramValue; }
        }
        //Reverb
        if (message.Contains("ReverbParam"))
        {
            string[] inputString;
            inputString = message.Split('_');
            // Substring(11) skips the eleven letters of "ReverbParam".
            int deviceNumber = int.Parse(inputString[0].Substring(11));
            Debug.Log("Result " + deviceNumber.ToString());
            float paramValue = 0.0f;
            GameObject device = null;

            // Used only by the log line at the end of this block; each reverb field below applies
            // its own range to the raw token.
            paramValue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
            device = GameObject.Find("AudioSystem-1").transform.Find("Devices Parent").gameObject.transform.Find("Device Reverb_" + deviceNumber.ToString()).gameObject;

            if (message.Contains("_Time"))
            { device.GetComponent<Reverb>().ReverbTime = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 11f / 274); }
            if (message.Contains("_Gain"))
            { device.GetComponent<Reverb>().ReverbGain = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 2f / 274); }
            if (message.Contains("_DryWet"))
            { device.GetComponent<Reverb>().DryWet = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 2f / 274); }

            Debug.Log("Reverb Result: " + paramValue.ToString());
        }
    }
}
