/*
 * A group node: the bus, aux and cue masters and the mix, record and solo buses. Senders add into
 * bufferStream and call ProcessBuffer once per send, and the node passes its buffer on once a block,
 * at its last send. While toOutput is set, each call also offers the buffer to the output under
 * IOnodeStreamName, which DynAudioManager plays. The monitor-select buttons switch toOutput
 * through ParamInput.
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

        private int calls, lastCalls;

        /// <summary>
        /// At the start of each block: the calls of the block before tell how many sends to wait for
        /// (DynAudioManager clears every group twice a block, so a count of 0 keeps the old one).
        /// </summary>
        public override void ClearBufferArray()
        {
            if (calls > 0) lastCalls = calls;
            calls = 0;
            base.ClearBufferArray();
        }

        /// <summary>
        /// Senders call once per send, and no route counts them, so the bus passes its sum on once,
        /// at as many calls as reached it in the block before (at every call until then). Passing on
        /// at every send would hand the nodes after it each partial sum again.
        /// </summary>
        public override void ProcessBuffer()
        {
            calls++;
            MaxProcessCount = Math.Max(1, lastCalls);
            if (toOutput) DeviceComponentArray.BufferStreams[IOnodeStreamName] = this;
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
