/*
 * A group node: the bus, aux and cue masters and the mix, record and solo buses. Senders add into
 * bufferStream and call ProcessBuffer once per send, and the node passes its buffer on at every
 * call, as a node whose name holds Master does. While toOutput is set, each call also offers the
 * buffer to the output under IOnodeStreamName, which DynAudioManager plays. The monitor-select
 * buttons switch toOutput through ParamInput.
 */
using System;

namespace IOspace2
{
    public class GroupAudioClass : IOnode
    {
        /// <summary>
        /// The level the older string bridge (VASaudioBridge.BridgeInput2) writes.
        /// </summary>
        public float gain = 1;

        /// <summary>
        /// Registers under "name channelID" as it wakes, before the channels look the masters up in
        /// their own Awake. The stream name defaults to that key, so each bus offers its buffer
        /// under its own name ("MixBus 0", "SoloBus 0", ...).
        /// </summary>
        void Awake()
        {
            IOname = name + " " + channelID;
            if (IOnodeStreamName == "") IOnodeStreamName = IOname;
            IOnodeData.SendtoDataBases(this);
        }

        /// <summary>
        /// Every call counts as the last expected one, whatever routes point here.
        /// </summary>
        public override void ProcessBuffer()
        {
            MaxProcessCount = 1;
            base.ProcessBuffer();
        }

        public override void ParamInput(IOnodeModuleType modType, ModuleParamType paramType, int subID, float value)
        {
            if (!CheckType(modType)) return;
            base.ParamInput(modType, paramType, subID, value);
            // A monitor-select button: engaged sends this bus to the output, released takes it off.
            toOutput = Convert.ToBoolean(value);
        }

        public override string[] GetParamValue(ModuleParamType paramType, int subID)
        {
            return BuildToolTip(name, Bool2Text(toOutput));
        }
    }
}
