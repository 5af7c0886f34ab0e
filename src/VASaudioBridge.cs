using UnityEngine;

public class VASaudioBridge
{
    public static void BridgeInput(string inputArg1)
    {
    }
    public static void BridgeInput2(string inputArg1)
    {

        if (inputArg1.Contains("chParam"))
        {
            string[] inputString = inputArg1.Split('_');
            int channelSelect = int.Parse(inputString[0].Substring(7))-1;
            float MasterCue = 0.0f;
            //Gain
            GameObject cueMaster;
            if (inputArg1.Contains("_Mic") || inputArg1.Contains("gain") || inputArg1.Contains("CueGain"))
            {
                MasterCue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0)-1]) - (float)-137) * 1f / 274);
                if (inputArg1.Contains("_Mic"))
                {
                    cueMaster = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(0).gameObject;
                }
                else
                {
                    cueMaster = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(4).gameObject;
                }
                if (inputArg1.Contains("_Mic")) { cueMaster.GetComponent<Rallenix.Fader>().Gain = MasterCue; }
                if (inputArg1.Contains("FXAgain")) { cueMaster.GetComponent<Rallenix.FaderPanBus>().auxGainA = MasterCue; }
                if (inputArg1.Contains("FXBgain")) { cueMaster.GetComponent<Rallenix.FaderPanBus>().auxGainB = MasterCue; }
                if (inputArg1.Contains("CueGain")) { cueMaster.GetComponent<Rallenix.FaderPanBus>().cueGain = MasterCue; }
            }

            //input bools
            if (inputArg1.Contains("_Button") || inputArg1.Contains("_button"))
            {
                if (inputArg1.Contains("_EqIN"))
                {
                    cueMaster = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild
                    (0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(1).gameObject;
                }
                else
                {
                    cueMaster = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild
                    (0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(4).gameObject;
                }
                if (inputArg1.Contains("_Mix")) { cueMaster.GetComponent<Rallenix.FaderPanBus>().MixOn = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (inputArg1.Contains("_Rec")) { cueMaster.GetComponent<Rallenix.FaderPanBus>().RecOn = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (inputArg1.Contains("_EqIN")) { cueMaster.GetComponent<EQ4band>().EQin = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (inputArg1.Contains("_InsPre")) { cueMaster.GetComponent<Rallenix.FaderPanBus>().InsPre = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (inputArg1.Contains("_InsIN")) { cueMaster.GetComponent<Rallenix.FaderPanBus>().InsSndRtn = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (inputArg1.Contains("_CueA")) { cueMaster.GetComponent<Rallenix.FaderPanBus>().cueOn[0] = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (inputArg1.Contains("_CueB")) { cueMaster.GetComponent<Rallenix.FaderPanBus>().cueOn[1] = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (inputArg1.Contains("_FX")) { cueMaster.GetComponent<Rallenix.FaderPanBus>().auxOn[int.Parse(inputString[inputString.GetLength(0)-2].Substring(3))-1] = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (inputArg1.Contains("_Cut")) { cueMaster.GetComponent<Rallenix.FaderPanBus>().Mute = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
                if (inputArg1.Contains("_Solo")) { cueMaster.GetComponent<Rallenix.FaderPanBus>().SoloOn = bool.Parse(inputString[inputString.GetLength(0) - 1]); }
            }

            //bus/pan/master Fader
            if (inputArg1.Contains("chFader")) {
                MasterCue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)0) * 1f / 100);
                cueMaster = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(4).gameObject;
                cueMaster.GetComponent<Rallenix.FaderPanBus>().Gain = MasterCue;
            }
            if (inputArg1.Contains("Pan"))
            {
                MasterCue = -1.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 2f / 274);
                cueMaster = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(4).gameObject;
                if (inputArg1.Contains("_Pan"))
                {
                    cueMaster.GetComponent<Rallenix.FaderPanBus>().PanAmount = MasterCue;
                }
            }

            //Eq Param
            if (inputArg1.Contains("_Gain") || inputArg1.Contains("_Q") || inputArg1.Contains("_Freq")) {
                cueMaster = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(1).gameObject;
                if (inputArg1.Contains("_Q"))
                {
                    MasterCue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
                    if (inputArg1.Contains("HMF")) { cueMaster.GetComponent<EQ4band>().Resonance_HM = MasterCue; }
                    if (inputArg1.Contains("LMF")) { cueMaster.GetComponent<EQ4band>().Resonance_LM = MasterCue; }
                }
                if (inputArg1.Contains("_Gain"))
                {
                    if (inputArg1.Contains("HF") || inputArg1.Contains("HMF") || inputArg1.Contains("LMF") || inputArg1.Contains("LF")) {
                        MasterCue = -1.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 2f / 274);
                        if (inputArg1.Contains("HF")) { cueMaster.GetComponent<EQ4band>().AdditiveGain_HF = MasterCue; }
                        if (inputArg1.Contains("HMF")) { cueMaster.GetComponent<EQ4band>().AdditiveGain_HM = MasterCue; }
                        if (inputArg1.Contains("LMF")) { cueMaster.GetComponent<EQ4band>().AdditiveGain_LM = MasterCue; }
                        if (inputArg1.Contains("LF")) { cueMaster.GetComponent<EQ4band>().AdditiveGain_LF = MasterCue; }
                    }
                }
                if (inputArg1.Contains("_Freq"))
                {
                    if (inputArg1.Contains("HF"))
                    {
                        MasterCue = 50f + (((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 11950f) / 274);
                        cueMaster.GetComponent<EQ4band>().Frequency_HF = MasterCue;
                    }
                    if (inputArg1.Contains("HMF"))
                    {
                        MasterCue = 50f + (((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 11950f) / 274);
                        cueMaster.GetComponent<EQ4band>().Frequency_HM = MasterCue;
                    }
                    if (inputArg1.Contains("LMF"))
                    {
                        MasterCue = 50f + (((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 11950f) / 274);
                        cueMaster.GetComponent<EQ4band>().Frequency_LM = MasterCue;
                    }
                    if (inputArg1.Contains("LF"))
                    {
                        MasterCue = 50f + (((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 11950f) / 274);
                        cueMaster.GetComponent<EQ4band>().Frequency_LF = MasterCue;
                    }
                }
            }
        }

        //Stereo Return
        if (inputArg1.Contains("stRtn") && inputArg1.Contains("Param_")) {
            string[] inputString;
            inputString = inputArg1.Split('P');
            int channelSelect = int.Parse(inputString[0].Substring(5))-1;
            inputString = inputArg1.Split('_');
            float MasterCue = 0.0f;
            if(!inputArg1.Contains("button"))
            {
                MasterCue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
            }

            GameObject Return = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(1).gameObject.transform.Find("StRtn Parent").gameObject.transform.GetChild(channelSelect).gameObject;
            if (inputArg1.Contains("Level")){
                Return.GetComponent<StereoReturn>().gain = MasterCue;
            }
            if(inputArg1.Contains("StudioGain"))
            {
                Return.GetComponent<StereoReturn>().cueGain = MasterCue;
            }
            if (inputArg1.Contains("Pan"))
            {
                Return.GetComponent<StereoReturn>().PanAmount = -1.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 2f / 274);
            }
            if (inputArg1.Contains("Width"))
            {
                Return.GetComponent<StereoReturn>().Width = (0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 2f / 274));
            }
            if (inputArg1.Contains("CueA"))
            {
                Return.GetComponent<StereoReturn>().cueOn[0] = (bool.Parse(inputString[inputString.GetLength(0) - 1]));
            }
            if (inputArg1.Contains("CueB"))
            {
                Return.GetComponent<StereoReturn>().cueOn[1] = (bool.Parse(inputString[inputString.GetLength(0) - 1]));
            }
            if (inputArg1.Contains("Rec"))
            {
                Return.GetComponent<StereoReturn>().RecOn = (bool.Parse(inputString[inputString.GetLength(0) - 1]));
            }
            if (inputArg1.Contains("Mix"))
            {
                Return.GetComponent<StereoReturn>().MixOn = (bool.Parse(inputString[inputString.GetLength(0) - 1]));
            }
            if (inputArg1.Contains("Mono"))
            {
                Return.GetComponent<StereoReturn>().monoOn = (bool.Parse(inputString[inputString.GetLength(0) - 1]));
            }
            if (inputArg1.Contains("Lcut"))
            {
                Return.GetComponent<StereoReturn>().Lcut = (bool.Parse(inputString[inputString.GetLength(0) - 1]));
            }
            if (inputArg1.Contains("Rcut"))
            {
                Return.GetComponent<StereoReturn>().Rcut = (bool.Parse(inputString[inputString.GetLength(0) - 1]));
            }
        }

        //CompGate
        if (inputArg1.Contains("compGate") && inputArg1.Contains("Param_"))
        {
            string[] inputString;
            inputString = inputArg1.Split('P');
            int channelSelect = int.Parse(inputString[0].Substring(8))-1;
            inputString = inputArg1.Split('_');
            float MasterCue = 0.0f;
            if (!inputArg1.Contains("button"))
            {
                MasterCue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
            }

            GameObject compGate = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(1).gameObject.transform.Find("CompGate Parent").gameObject.transform.GetChild(channelSelect).gameObject;
            //Input
            if (inputArg1.Contains("_comp_Gain"))
            {
                compGate.GetComponent<CompGate>().compOutputGain = MasterCue;
            }
            if (inputArg1.Contains("_comp_Release"))
            {
                compGate.GetComponent<CompGate>().compRelease = MasterCue;
            }
            if (inputArg1.Contains("_comp_Threshold"))
            {
                compGate.GetComponent<CompGate>().compThreshold = MasterCue;
            }
            if (inputArg1.Contains("_gate_Gain"))
            {
                compGate.GetComponent<CompGate>().gateOutputGain = MasterCue;
            }
            if (inputArg1.Contains("_gate_Release"))
            {
                compGate.GetComponent<CompGate>().gateRelease = MasterCue;
            }
            if (inputArg1.Contains("_gate_Threshold"))
            {
                compGate.GetComponent<CompGate>().gateThreshold = MasterCue;
            }
            if (inputArg1.Contains("_CompOn"))
            {
                compGate.GetComponent<CompGate>().CompOn = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
            if (inputArg1.Contains("_GateOn"))
            {
                compGate.GetComponent<CompGate>().GateOn = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
            if (inputArg1.Contains("_DynIn"))
            {
                compGate.GetComponent<CompGate>().DynOn = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
        }

        //Rec/Mix/Cue Group
        if (inputArg1.Contains("sendMSTParam"))
        {
            string[] inputString;
            int channelSelect = 0;
            inputString = inputArg1.Split('_');
            float MasterCue = 0.0f;
            MasterCue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
            if (!inputArg1.Contains("Cue"))
            {
                channelSelect = int.Parse(inputString[1].Substring(inputString[1].Length - 1))-1;
            }

            string busType = " ";
            if (inputArg1.Contains("Bus")) { busType = "Bus"; }
            if (inputArg1.Contains("Aux")) { busType = "Aux"; }
            if (inputArg1.Contains("CueA")) { busType = "Cue"; channelSelect = 0; }
            if (inputArg1.Contains("CueB")) { busType = "Cue"; channelSelect = 1; }

            GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(1).gameObject.transform.Find(busType+" MST Parent").gameObject.transform.GetChild(channelSelect).gameObject.GetComponent<IOspace2.GroupAudioClass>().gain = MasterCue;
        }

        //Routing Options
        if (inputArg1.Contains("tBus_"))
        {
            string[] inputString;
            inputString = inputArg1.Split('_');
            int channelSelect = int.Parse(inputString[0].Substring(7))-1;
            int intBuild;
            //boolean Conversion
            if (inputString[inputString.GetLength(0) - 1] == "True") { intBuild = 1; }
            else { intBuild = 0; }

            GameObject cueMaster = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(0).gameObject.transform.GetChild(channelSelect).gameObject.transform.GetChild(4).gameObject;
            if (!inputArg1.Contains("Pre") && !inputArg1.Contains("Pan") && !inputArg1.Contains("_D"))
            {
                cueMaster.GetComponent<Rallenix.FaderPanBus>().trackBusOn[int.Parse(inputString[2]) - 1] = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
            if (inputArg1.Contains("Pre")) { cueMaster.GetComponent<Rallenix.FaderPanBus>().preFaderOn = intBuild; }
            if (inputArg1.Contains("Pan")) { cueMaster.GetComponent<Rallenix.FaderPanBus>().panOn = intBuild; }
            if (inputArg1.Contains("_D")) { if (intBuild == 1) { intBuild = int.Parse(inputString[2].Substring(1)); } cueMaster.GetComponent<Rallenix.FaderPanBus>().DynOnNum = intBuild; }
        }

        //Monitor Select Parameters
        if (inputArg1.Contains("MonitorSelectParam"))
        {
            string[] inputString;
            inputString = inputArg1.Split('_');
            GameObject busParam = null;
            Debug.Log(inputString[inputString.Length - 2]);
            if (!inputArg1.Contains("None"))
            {
                if (!inputArg1.Contains("Cue"))
                {
                    busParam = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(1).gameObject.
                    transform.Find("Monitor Parent").gameObject.transform.Find(inputString[inputString.Length - 2] + "Bus").gameObject;
                }
                else
                {
                    string busCue;
                    if(inputArg1.Contains("CueA")) { busCue = "CueMaster-1"; }
                    else { busCue = "CueMaster-2"; }
                    busParam = GameObject.Find("AudioSystem-1").transform.Find("Console").gameObject.transform.GetChild(1).gameObject.
                    transform.Find("Cue MST Parent").gameObject.transform.Find(busCue).gameObject;
                    Debug.Log(busParam);
                }
            }
            ButtonInputController[] grandHunt = GameObject.Find("Monitor_Select_Parent").gameObject.GetComponentsInChildren<ButtonInputController>();
            foreach (ButtonInputController obj in grandHunt)
            {
                if (!obj.gameObject.name.Contains(inputString[inputString.Length - 2]) && obj.engaged == true)
                {
                    Debug.Log(obj.gameObject.name.Contains(inputString[inputString.GetLength(0)-2]));
                    obj.engaged = false;
                    obj.transform.Translate(0f, 0f, 0.001f, Space.Self);
                    obj.gameObject.GetComponent<Renderer>().material = GameObject.Find("Param_Manager").GetComponent<ParamManager>().MonitorSelectOff;
                    if(inputArg1.Contains("_Mix") != obj.name.Contains("_Mix"))
                    {
                        GameObject.Find("Monitor Parent").transform.Find("RecBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-1").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-2").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                    }
                    if (inputArg1.Contains("_Rec") != obj.name.Contains("_Rec"))
                    {
                        GameObject.Find("Monitor Parent").transform.Find("MixBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-1").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-2").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                    }
                    if (inputArg1.Contains("CueA") != obj.name.Contains("CueA"))
                    {
                        GameObject.Find("Monitor Parent").transform.Find("MixBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Monitor Parent").transform.Find("RecBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-2").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                    }
                    if (inputArg1.Contains("CueB") != obj.name.Contains("CueB"))
                    {
                        GameObject.Find("Monitor Parent").transform.Find("MixBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Monitor Parent").transform.Find("RecBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-1").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                    }
                    if (inputArg1.Contains("None"))
                    {
                        GameObject.Find("Monitor Parent").transform.Find("MixBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Monitor Parent").transform.Find("RecBus").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-1").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                        GameObject.Find("Cue MST Parent").transform.Find("CueMaster-2").GetComponent<IOspace2.GroupAudioClass>().toOutput = false;
                    }
                }
            }
            if (inputArg1.Contains("_Mix"))
            {
                busParam.GetComponent<IOspace2.GroupAudioClass>().toOutput = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
            if (inputArg1.Contains("_Rec"))
            {
                busParam.GetComponent<IOspace2.GroupAudioClass>().toOutput = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
            if (inputArg1.Contains("CueA"))
            {
                busParam.GetComponent<IOspace2.GroupAudioClass>().toOutput = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
            if (inputArg1.Contains("CueB"))
            {
                busParam.GetComponent<IOspace2.GroupAudioClass>().toOutput = bool.Parse(inputString[inputString.GetLength(0) - 1]);
            }
        }
        //LA3A
        if (inputArg1.Contains("LA3A"))
        {
            string[] inputString;
            inputString = inputArg1.Split('_');
            int result = int.Parse(inputString[0].Substring(9));
            Debug.Log("Result " + result.ToString());
            float MasterCue = 0.0f;
            GameObject device = null;

            MasterCue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
            device = GameObject.Find("AudioSystem-1").transform.Find("Devices Parent").gameObject.transform.Find("Device LA3A_" + result.ToString()).gameObject;

            if (inputArg1.Contains("_Gain"))
            { device.GetComponent<Rallenix.Compressor>().InputGain = MasterCue; }
            if (inputArg1.Contains("_PeakReduction"))
            { device.GetComponent<Rallenix.Compressor>().Threshold = MasterCue; }
        }
        //LA2A
        if (inputArg1.Contains("LA2A"))
        {
            string[] inputString;
            inputString = inputArg1.Split('_');
            int result = int.Parse(inputString[0].Substring(9));
            Debug.Log("Result " + result.ToString());
            float MasterCue = 0.0f;
            GameObject device = null;

            MasterCue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
            device = GameObject.Find("AudioSystem-1").transform.Find("Devices Parent").gameObject.transform.Find("Device LA2A_" + result.ToString()).gameObject;

            if (inputArg1.Contains("_Gain"))
            { device.GetComponent<Rallenix.Compressor>().InputGain = MasterCue; }
            if (inputArg1.Contains("_PeakReduction"))
            { device.GetComponent<Rallenix.Compressor>().Threshold = MasterCue; }
        }
        //TubeTech
        if (inputArg1.Contains("TubeTekParam"))
        {
            string[] inputString;
            inputString = inputArg1.Split('_');
            int result = int.Parse(inputString[0].Substring(12));
            Debug.Log("Result " + result.ToString());
            float MasterCue = 0.0f;
            GameObject device = null;

            MasterCue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
            device = GameObject.Find("AudioSystem-1").transform.Find("Devices Parent").gameObject.transform.Find("Device TubeTech_" + result.ToString()).gameObject;

            if (inputArg1.Contains("_Gain"))
            { device.GetComponent<Rallenix.Compressor>().InputGain = MasterCue; }
            if (inputArg1.Contains("_Threshold"))
            { device.GetComponent<Rallenix.Compressor>().Threshold = MasterCue; }
            if (inputArg1.Contains("_Attack"))
            { device.GetComponent<Rallenix.Compressor>().Attack = MasterCue; }
            if (inputArg1.Contains("_Release"))
            { device.GetComponent<Rallenix.Compressor>().Release = MasterCue; }
        }
        //Reverb
        if (inputArg1.Contains("ReverbParam"))
        {
            string[] inputString;
            inputString = inputArg1.Split('_');
            int result = int.Parse(inputString[0].Substring(11));
            Debug.Log("Result " + result.ToString());
            float MasterCue = 0.0f;
            GameObject device = null;

            MasterCue = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 1f / 274);
            device = GameObject.Find("AudioSystem-1").transform.Find("Devices Parent").gameObject.transform.Find("Device Reverb_" + result.ToString()).gameObject;

            if (inputArg1.Contains("_Time"))
            { device.GetComponent<Reverb>().ReverbTime = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 11f / 274); }
            if (inputArg1.Contains("_Gain"))
            { device.GetComponent<Reverb>().ReverbGain = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 2f / 274); }
            if (inputArg1.Contains("_DryWet"))
            { device.GetComponent<Reverb>().DryWet = 0.0f + ((float.Parse(inputString[inputString.GetLength(0) - 1]) - (float)-137) * 2f / 274); }

            Debug.Log("Reverb Result: " + MasterCue.ToString());
        }
    }
}
