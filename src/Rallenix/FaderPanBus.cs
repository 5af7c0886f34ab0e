/*
 * Runs one console channel's per-block audio path on an interleaved stereo buffer. Aux and cue
 * sends go out first. Fader gain or mute, pan and track-bus sends follow in an order picked by the
 * track-bus mode, and the result can then be summed into the shared solo, mix and record buses.
 * Each send adds into a group master's buffer and calls that master's ProcessBuffer at once.
 * ParamInput scales 0-100 control values into the fields ProcessBuffer reads, and GetParamValue
 * reads the same fields back as tooltip text. Insert and dynamics changes rewire the channel's
 * node chain in the shared node dictionary one second later through a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rallenix.Utils;
using Photon.Pun;
using System.Runtime.InteropServices;
using System.Linq;

namespace Rallenix
{
    /// <summary>
    /// Owns one channel's bufferStream, whose samples come in pairs, so every loop here steps by
    /// two and addresses the first and second sample of each pair.
    /// </summary>
    public class FaderPanBus : IOspace2.IOnode
    {
        private const string Import = "MyUnityBundle";
        /// <summary>
        /// Native aux-send routine loaded from the plugin named by Import; it is given this
        /// channel's buffer, an aux master's buffer, the length and a gain.
        /// </summary>
        [DllImport(Import)]
        private static extern void ProcessBuffer_AuxSend(float[] buffer, float[] dest, int length, float gain);
        /// <summary>
        /// Linear fader gain, held to 0..3 by the setter; the gain step multiplies by it unless
        /// Mute is set.
        /// </summary>
        public float Gain
        {
            get { return _gain; }
            set { _gain = Mathf.Clamp(value, 0, 3); }
        }
        //Panning
        [SerializeField] [Range(-1, 1)] private float _panAmount;
        /// <summary>
        /// Pan position from -1 to 1; positive values attenuate the first sample of each pair,
        /// negative values the second.
        /// </summary>
        public float PanAmount 
        { 
            get { return _panAmount; } 
            set { _panAmount = Mathf.Clamp(value, -1, 1); } 
        }

        public bool Mute = false;
        [SerializeField] private float _gain = 1;
        /// <summary>
        /// Eight track-bus send switches, one per BusGroupMST slot; Start replaces this array, so
        /// any serialized values are cleared at startup.
        /// </summary>
        [SerializeField] public bool[] trackBusOn = new bool[8];
        /// <summary>
        /// Selects which of the two CueGroupMST masters get the cue mix; both read the single gain
        /// in cueGainZ.
        /// </summary>
        public bool[] cueOn = new bool[2];
        public float[] cueGainZ = new float[1];
        /// <summary>
        /// Aux sends at indexes 0 and 2 use auxGainZ[0], those at 1 and 3 use auxGainZ[1].
        /// </summary>
        public bool[] auxOn = new bool[4];
        public float[] auxGainZ = new float[2];
        private int _tBusMode;
        /// <summary>
        /// Picks the step order in ProcessBuffer; CheckTBusMode derives it from panOn and
        /// preFaderOn, and the setter keeps it in 0..3.
        /// </summary>
        public int TbusMode
        {
            get { return _tBusMode; }
            set { _tBusMode = Mathf.Clamp(value, 0, 3); }
        }
        public int _panOn2;
        /// <summary>
        /// Setting panOn or preFaderOn recomputes TbusMode straight away.
        /// </summary>
        public int panOn
        {
            get { return _panOn2; }
            set { _panOn2 = value; CheckTBusMode(); }
        }
        private int _preFaderOn = 0;
        public int preFaderOn
        {
            get { return _preFaderOn; }
            set { _preFaderOn = value; CheckTBusMode(); }
        }
        //Grouping
        public IOspace2.GroupAudioClass[] BusGroupMST;
        public IOspace2.GroupAudioClass[] AuxGroupMST;
        public IOspace2.GroupAudioClass[] CueGroupMST;
        /// <summary>
        /// Filled in Awake for the first four bus masters, looked up under the "BusMaster-N N" key.
        /// </summary>
        public IOspace2.IOnode[] busMSTnodes = new IOspace2.IOnode[8];
        /// <summary>
        /// Scratch buffer for the cue mix; its 2048 length caps the channel buffer length the cue
        /// loop can handle.
        /// </summary>
        float[] cueBuffer = new float[BUFSIZE];
        public float auxGainA;
        public float auxGainB;
        public float auxGain;
        public float cueGain = 1.0f;
        public bool MixOn = false;
        public bool RecOn = false;
        public bool SoloOn = false;

        public int _dynOnNum = 0;
        /// <summary>
        /// 0 starts the chain at the input gain node; any other value selects the CompGate node of
        /// that number. Each set schedules a routing check one second later.
        /// </summary>
        public int DynOnNum
        {
            get { return _dynOnNum; }
            set { _dynOnNum = value; StartCoroutine(DelayChannelRoutingCheck()); }
        }
        //Dynamics Section Setting
        bool _InsSndRtn = false;
        /// <summary>
        /// Insert send/return on or off; like InsPre, each change schedules a delayed routing
        /// check.
        /// </summary>
        public bool InsSndRtn
        {
            get { return _InsSndRtn; }
            set { _InsSndRtn = value; StartCoroutine(DelayChannelRoutingCheck()); }
        }
        bool _InsPre = false;
        public bool InsPre
        {
            get { return _InsPre; }
            set { _InsPre = value; StartCoroutine(DelayChannelRoutingCheck()); }
        }

        public float MAX_gain;

        /// <summary>
        /// Maps the two 0/1 switches to mode = 2 * panOn + preFaderOn, so panOn 1 with preFaderOn 0
        /// gives mode 2. Values other than 0 or 1 match no branch and leave the mode as it was.
        /// </summary>
        void CheckTBusMode()
        {
            if (panOn == 0 && preFaderOn == 0)
            {
                TbusMode = 0;
            }
            if (panOn == 0 && preFaderOn == 1)
            {
                TbusMode = 1;
            }
            if (panOn == 1 && preFaderOn == 0)
            {
                TbusMode = 2;
            }
            if (panOn == 1 && preFaderOn == 1)
            {
                TbusMode = 3;
            }
        }



        /// <summary>
        /// Rewires this channel by setting each node's index to the IO index of the node it passes
        /// to. The head is the input gain node, or with dynamics on the CompGate node, which input
        /// gain then points at. Insert off gives head, EQ, TrackVolume, with InsRtn set to 0.
        /// Insert pre-EQ gives head, InsSnd, then InsRtn, EQ, TrackVolume. Insert post-EQ gives
        /// head, EQ, InsSnd, then InsRtn, TrackVolume. Every dictionary lookup throws if its key is
        /// missing.
        /// </summary>
        void ChannelRoutingCheck()
        {
            string headKey = " ";
            int nEQ = IOspace2.IOnodeData.GetIOindex(IOspace2.IOnodeData.IOnodeDict["4bandEQ " + channelID]);
            int nTV = IOspace2.IOnodeData.GetIOindex(IOspace2.IOnodeData.IOnodeDict["TrackVolume " + channelID]);
            int nIS = IOspace2.IOnodeData.GetIOindex(IOspace2.IOnodeData.IOnodeDict["InsSnd " + channelID]);
            // The dynamics unit the input gain fed until now leaves the chain, or its route would
            // keep the next node waiting for a second input.
            var oldDyn = IOspace2.IOnodeData.IOnodeDict[IOspace2.IOnodeData.IOnameArray[IOspace2.IOnodeData.IOnodeDict["InputGain " + channelID].index]];
            if (oldDyn is CompGate) oldDyn.index = 0;
            if (DynOnNum == 0)
            {
                headKey = "InputGain " + channelID;
            }
            else
            {
                headKey = "CompGate-" + DynOnNum + " " + DynOnNum;
                Debug.Log("YAYAYA " + IOspace2.IOnodeData.IOnodeDict["InputGain " + channelID].index);
                IOspace2.IOnodeData.IOnodeDict["InputGain " + channelID].index = IOspace2.IOnodeData.GetIOindex(IOspace2.IOnodeData.IOnodeDict[headKey]);
            }
            if (!InsSndRtn)
            {
                IOspace2.IOnodeData.IOnodeDict[headKey].index = nEQ;

                IOspace2.IOnodeData.IOnodeDict["4bandEQ " + channelID].index = nTV;
                IOspace2.IOnodeData.IOnodeDict["InsRtn " + channelID].index = 0;
            }
            else
            {

                if (InsPre)
                {
                    IOspace2.IOnodeData.IOnodeDict[headKey].index = nIS;
                    IOspace2.IOnodeData.IOnodeDict["4bandEQ " + channelID].index = nTV;
                    IOspace2.IOnodeData.IOnodeDict["InsRtn " + channelID].index = nEQ;

                }
                else
                {
                    IOspace2.IOnodeData.IOnodeDict[headKey].index = nEQ;

                    IOspace2.IOnodeData.IOnodeDict["4bandEQ " + channelID].index = nIS;
                    IOspace2.IOnodeData.IOnodeDict["InsRtn " + channelID].index = nTV;
                }
            }
        }
        /// <summary>
        /// Waits one second, then reads the flags as they stand. Several changes within that second
        /// each start their own coroutine, and each one applies the state current when it runs.
        /// </summary>
        private IEnumerator DelayChannelRoutingCheck()
        {
            yield return new WaitForSeconds(1f);
            ChannelRoutingCheck();
            yield break;

        }
        /// <summary>
        /// Resets the send and bus switches, so a channel always starts with every send off, then
        /// collects the group masters from the scene.
        /// </summary>
        public override void Start()
        {
            base.Start();
            IOname = this.name + " " + channelID;
            trackBusOn = new bool[8];
            auxOn = new bool[4];
            cueOn = new bool[2];
            MixOn = false;
            RecOn = false;
            SoloOn = false;
            IOspace2.GroupAudioClass[] allGroups = (IOspace2.GroupAudioClass[])FindObjectsOfType(typeof(IOspace2.GroupAudioClass));
            BusGroupMST = new IOspace2.GroupAudioClass[8];
            AuxGroupMST = new IOspace2.GroupAudioClass[4];
            CueGroupMST = new IOspace2.GroupAudioClass[2];
            // The slot is the name's final character parsed as a digit, minus one, so
            // "AuxMaster-4" goes to AuxGroupMST[3]; a final character that is not a digit makes
            // int.Parse throw.
            for (int i = allGroups.Length - 1; i >= 0; i--)
            {
                if (allGroups[i].name.Contains("BusMaster-"))
                {
                    BusGroupMST[int.Parse(allGroups[i].name.Substring(allGroups[i].name.Length - 1)) - 1] = allGroups[i];
                }
                if (allGroups[i].name.Contains("AuxMaster-"))
                {
                    AuxGroupMST[int.Parse(allGroups[i].name.Substring(allGroups[i].name.Length - 1)) - 1] = allGroups[i];
                }
                if (allGroups[i].name.Contains("CueMaster-"))
                {
                    CueGroupMST[int.Parse(allGroups[i].name.Substring(allGroups[i].name.Length - 1)) - 1] = allGroups[i];
                }
            }
            StartCoroutine(DelayChannelRoutingCheck());
        }
        
        /// <summary>
        /// Registers the node under "name channelID", the key format that the dictionary lookups
        /// here rely on.
        /// </summary>
        private void Awake()
        {
            IOname = this.name + " " + channelID;
            IOspace2.IOnodeData.SendtoDataBases(this);
            for (int i = 0; i < 4; i++)
            {
                string busNumber = (i + 1).ToString();
                busMSTnodes[i] = IOspace2.IOnodeData.IOnodeDict["BusMaster-" + busNumber + " " + busNumber];
            }
        }


        public override void Update()
        {
            base.Update();
        }
        public override void ProcessBuffer()
        {
            PreFaderProcessing();
            // Sets where each step sits. Mode 0 sends the faded, unpanned signal to the buses,
            // mode 1 the signal before the fader, mode 3 the panned signal before the fader, and
            // mode 2 the panned, faded signal. Aux and cue sends always run first, so they are
            // pre-fader in every mode.
            switch (TbusMode)
            {
                case 0://No Pan/No Pre
                    GainProcessing();
                    BusProcessing();
                    PanProcessing();
                    break;
                case 1://No Pan/Pre
                    BusProcessing();
                    GainProcessing();
                    PanProcessing();
                    break;
                case 3://Pan/Pre
                    PanProcessing();
                    BusProcessing();
                    GainProcessing();
                    break;
                case 2://Pan/No Pre
                    PanProcessing();
                    GainProcessing();
                    BusProcessing();
                    break;
            }
            // Solo, mix and record each receive the buffer after all steps, summed into the shared
            // bus and processed at once.
            if (MixOn || RecOn || SoloOn)
            {
                if (SoloOn)
                {
                    AddArrays(IOspace2.IOnodeData.SoloBus.bufferStream, bufferStream, bufferStream.Length);
                    IOspace2.IOnodeData.SoloBus.ProcessBuffer();
                }
                if (MixOn)
                {
                    AddArrays(IOspace2.IOnodeData.MixBus.bufferStream, bufferStream, bufferStream.Length);
                    IOspace2.IOnodeData.MixBus.ProcessBuffer();
                }
                if (RecOn)
                {
                    AddArrays(IOspace2.IOnodeData.RecBus.bufferStream, bufferStream, bufferStream.Length);
                    IOspace2.IOnodeData.RecBus.ProcessBuffer();
                }
            }
            base.ProcessBuffer();
        }
        void PreFaderProcessing()
        {


            // Aux sends take the raw channel buffer, before gain, mute and pan.
            for (int aux = 0; aux < auxOn.Length; aux++)
            {
                if (auxOn[aux])
                {
                    if (aux == 0 || aux == 2)
                    {
                        auxGain = auxGainZ[0];
                    }
                    else
                    {
                        auxGain = auxGainZ[1];
                    }
                    ProcessBuffer_AuxSend(bufferStream, AuxGroupMST[aux].bufferStream, bufferStream.Length, auxGain);
                    AuxGroupMST[aux].ProcessBuffer();
                }
            }
            // Each enabled cue gets a copy of the first sample of each pair, scaled by cueGainZ[0]
            // and panned into cueBuffer by the same rule as PanProcessing, so bufferStream is
            // unchanged. Example: sample 0.8, gain 1 and pan -0.5 give 0.8 first and 0.4 second.
            for (int cue = 0; cue < cueOn.Length; cue++)
            {
                if (cueOn[cue])
                {
                    for (int j = 0; j < bufferStream.Length; j += 2)
                    {
                        cueBuffer[j + 0] = bufferStream[j + 0] * cueGainZ[0];
                        cueBuffer[j + 1] = cueBuffer[j + 0];
                        if (Mathf.Sign(PanAmount) > 0)
                        {
                            cueBuffer[j + 0] = ((1 - (Mathf.Abs(PanAmount))) * cueBuffer[j + 0]);

                        }
                        else
                        {
                            cueBuffer[j + 1] = ((1 - (Mathf.Abs(PanAmount))) * cueBuffer[j + 1]);
                        }

                        CueGroupMST[cue].bufferStream[j + 0] += cueBuffer[j + 0];
                        CueGroupMST[cue].bufferStream[j + 1] += cueBuffer[j + 1];
                    }
                    CueGroupMST[cue].ProcessBuffer();
                }
            }

        }
        int sampleOffset;
        /// <summary>
        /// Adds one sample per pair into the first slot of each enabled bus master's pairs. With
        /// panOn 1, buses at odd indexes read the second sample and buses at even indexes the
        /// first, which splits a panned signal across bus pairs; with panOn 0 all of them read the
        /// first.
        /// </summary>
        void BusProcessing()
        {
            for (int a = 0; a < trackBusOn.Length; a++)
            {
                if (trackBusOn[a])
                {
                    if (panOn == 1 && a % 2 != 0)
                    {
                        sampleOffset = 1;
                    }
                    else sampleOffset = 0;

                    for (int i = 0; i < bufferStream.Length; i += 2)
                    {


                        BusGroupMST[a].bufferStream[i + 0] += (bufferStream[i + sampleOffset]);
                    }
                    BusGroupMST[a].ProcessBuffer();
                }
            }
        }
        /// <summary>
        /// Mute zeroes and the fader scales both samples of each pair, so the result reaches both
        /// sides whether the pan step comes after it (modes 0 and 1) or before it (modes 2 and 3).
        /// </summary>
        void GainProcessing()
        {
            if (Mute == true)
            {
                for (int i = 0; i < bufferStream.Length; i += 2)
                {
                    bufferStream[i + 0] = 0;
                    bufferStream[i + 1] = 0;
                }
            }
            else
            {
                for (int i = 0; i < bufferStream.Length; i += 2)
                {
                    bufferStream[i + 0] *= Gain;
                    bufferStream[i + 1] *= Gain;
                }
            }
        }
        /// <summary>
        /// Builds stereo from the first sample of each pair: copies it to the second, then scales
        /// one side by 1 - |PanAmount|. Example: PanAmount 0.25 leaves the second at full level and
        /// the first at 0.75. Mathf.Sign returns 1 for 0, so center pan takes the first branch and
        /// scales by 1.
        /// </summary>
        void PanProcessing()
        {
            for (int z = 0; z < bufferStream.Length; z += 2)
            {

                bufferStream[z + 1] = bufferStream[z];

                if (Mathf.Sign(PanAmount) > 0)
                {
                    bufferStream[z + 0] = ((1 - (Mathf.Abs(PanAmount))) * bufferStream[z]);

                }
                else
                {
                    bufferStream[z + 1] = ((1 - (Mathf.Abs(PanAmount))) * bufferStream[z + 1]);
                }

            }
        }
        /// <summary>
        /// Toggles arrive as 0 or nonzero, which Convert.ToBoolean reads as false or true;
        /// continuous controls arrive on a 0-100 scale. subID picks the array slot for per-send
        /// controls.
        /// </summary>
        public override void ParamInput(IOspace2.IOnodeModuleType modType, IOspace2.ModuleParamType paramType, int subID, float value)
        {
            switch (paramType)
            {
                default:
                    break;
                case IOspace2.ModuleParamType.Insert_Toggle:
                    InsSndRtn = Convert.ToBoolean(value);
                    break;
                case IOspace2.ModuleParamType.Insert_PreEQ:
                    InsPre = Convert.ToBoolean(value);
                    break;
                case IOspace2.ModuleParamType.Aux_Toggle:
                    auxOn[subID] = Convert.ToBoolean(value);
                    break;
                case IOspace2.ModuleParamType.Aux_Gain:
                    auxGainZ[subID] = ScaleRange(value, 0, 100, 0, 2f);
                    break;
                case IOspace2.ModuleParamType.Cue_Toggle:
                    cueOn[subID] = Convert.ToBoolean(value);
                    break;
                case IOspace2.ModuleParamType.Cue_Gain:
                    cueGainZ[subID] = ScaleRange(value, 0, 100, 0, 2f);
                    break;
                case IOspace2.ModuleParamType.Pan:
                    PanAmount = ScaleRange(value, 0, 100, -1, 1);
                    break;
                case IOspace2.ModuleParamType.Mix_Toggle:
                    MixOn = Convert.ToBoolean(value);
                    break;
                case IOspace2.ModuleParamType.Rec_Toggle:
                    RecOn = Convert.ToBoolean(value);
                    break;
                case IOspace2.ModuleParamType.Solo_Toogle:
                    SoloOn = Convert.ToBoolean(value);
                    // SoloCounter receives the raw value as an int along with the flag change.
                    DynAudioManager.SoloCounter((int)value);
                    break;
                case IOspace2.ModuleParamType.Mute_Toggle:
                    Mute = Convert.ToBoolean(value);
                    break;
                case IOspace2.ModuleParamType.Ch_Gain:
                    // The fader's lower part (0-75) spans -98 to 0 dB and the upper part (75-100)
                    // spans 0 to +10 dB; the Gain setter then holds the resulting linear gain to
                    // 0..3.
                    if(value <=75)
                    Gain = AudioUtilities.ScaleRangeDbToA(value < 75 ? value : 75, 0, 75, -98, 0);
                    else if (value >= 75)
                    Gain = AudioUtilities.ScaleRangeDbToA(value >= 75 ? value : 75, 75, 100, 0, 10);
                    break;
                case IOspace2.ModuleParamType.Tbus_Toggle:
                    trackBusOn[subID] = Convert.ToBoolean(value);
                    break;
                case IOspace2.ModuleParamType.Dyn1_2:
                    // A positive value selects dynamics unit subID; zero or below stores the
                    // truncated value, so 0 turns dynamics off.
                    if (value>0)
                    DynOnNum = subID;
                    else
                    DynOnNum = (int)value;
                    break;
                case IOspace2.ModuleParamType.Tbus_Pre:
                    preFaderOn = (int)value;
                    break;
                case IOspace2.ModuleParamType.Tbus_Pan:
                    panOn = (int)value;
                    break;
            }
        }
        /// <summary>
        /// Returns label, value text and unit for a tooltip; a paramType not listed returns the
        /// initial three-element array, whose entries are null.
        /// </summary>
        public override string[] GetParamValue(IOspace2.ModuleParamType paramType, int subID)
        {
            string[] result = new string[3];

            switch (paramType)
            {
                case IOspace2.ModuleParamType.Insert_Toggle:
                    result = BuildToolTip("Insert On/Off", Bool2Text(InsSndRtn), "");
                    break;
                case IOspace2.ModuleParamType.Insert_PreEQ:
                    result = BuildToolTip("Insert Pre-EQ", Bool2Text(InsPre), "");
                    break;
                case IOspace2.ModuleParamType.Aux_Toggle:
                    result = BuildToolTip("Aux On/Off", Bool2Text(auxOn[subID]), "");
                    break;
                case IOspace2.ModuleParamType.Aux_Gain:
                    // Aux and cue gains are stored as linear values and shown converted to dB with
                    // two decimals.
                    result = BuildToolTip("Aux Gain", AudioUtilities.AtoDb(auxGainZ[subID]).ToString("0.00"), "dB");
                    break;
                case IOspace2.ModuleParamType.Cue_Toggle:
                    result = BuildToolTip("Cue On/Off", Bool2Text(cueOn[subID]), "");
                    break;
                case IOspace2.ModuleParamType.Cue_Gain:
                    result = BuildToolTip("Cue Gain", AudioUtilities.AtoDb(cueGainZ[subID]).ToString("0.00"), "dB");
                    break;
                case IOspace2.ModuleParamType.Pan:
                    result = BuildToolTip("Pan", PanAmount.ToString("0.00"), "L/R");
                    break;
                case IOspace2.ModuleParamType.Mix_Toggle:
                    result = BuildToolTip("Mix Bus On/Off", Bool2Text(MixOn), "");
                    break;
                case IOspace2.ModuleParamType.Rec_Toggle:
                    result = BuildToolTip("Rec Bus On/Off", Bool2Text(RecOn), "");
                    break;
                case IOspace2.ModuleParamType.Solo_Toogle:
                    result = BuildToolTip("Solo", Bool2Text(SoloOn), "");
                    break;
                case IOspace2.ModuleParamType.Mute_Toggle:
                    result = BuildToolTip("Mute", Bool2Text(Mute), "");
                    break;
                case IOspace2.ModuleParamType.Ch_Gain:
                    result = BuildToolTip("Channel Fader", AudioUtilities.AtoDb(Gain).ToString("0.00"), "dB");
                    break;
                case IOspace2.ModuleParamType.Tbus_Toggle:
                    result = BuildToolTip("Track-Bus On/Off", Bool2Text(trackBusOn[subID]), "");
                    break;
                case IOspace2.ModuleParamType.Dyn1_2:
                    // Integer states use the Bool2Text overload that takes a number.
                    result = BuildToolTip("DynMode", Bool2Text(false,DynOnNum), "");
                    break;
                case IOspace2.ModuleParamType.Tbus_Pre:
                    result = BuildToolTip("T-Bus PreFader", Bool2Text(false,preFaderOn), "");
                    break;
                case IOspace2.ModuleParamType.Tbus_Pan:
                    result = BuildToolTip("T-Bus Pan", Bool2Text(false,panOn), "");
                    break;
            }
            return result;
        }
    }
}
