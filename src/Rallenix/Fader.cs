/*
 * Adds gain, mute and a peak meter to the routing node. ParamInput turns a 0–100 control value
 * into gain. ProcessBuffer applies that gain or silences the buffer, and records the peak before
 * the base class forwards the buffer. Update decays the peak and shows it on the channel's meter.
 */
using IOspace2;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Rallenix
{
    public class Fader : IOnode
    {
        //Set up for running C++ Code
        #region CPP BUFFER PROCESS VARS
        private const string Import = "MyUnityBundle";
        [DllImport (Import, EntryPoint = "ProcessBuffer_Gain")]
        private static extern void ProcessBuffer_Gain(float [] buffer, int length, float gain);
        #endregion

        /// <summary>
        /// A negative or oversized input is stored at the nearest bound, 0 or 10.
        /// </summary>
        public float Gain {get{return _gain;} set{_gain = Mathf.Clamp(value, 0f, 10f);}}   // my attempt at making the input value of gain non-negative
        [SerializeField] private float _gain = 1f;
        public bool Mute = false;
        public bool hasMeterOutput = false;
        public bool isInputGain = false;
        private string meterTag;

        public float MAX_gain = 0, MAX_gain2 = 0;

        public override void Start()
        {
            base.Start();

            // base.Start has already registered the node under its plain name; this registers it
            // again with the channel number appended.
            IOname = name + " " + channelID;
            IOnodeData.SendtoDataBases(this);
            
            if(name.Contains("InputGain") || name.Contains("RecBus") || name.Contains("MixBus") || name.Contains("SoloBus"))
            {
                hasMeterOutput = true;          
                meterTag = "Ch-" + channelID;                 
            }
        }

        public override void Update()
        {   
            base.Update();

            if(hasMeterOutput)
            {
                // The held peak drops to 95% each frame, so after 14 frames it is about 0.49 of
                // its value.
                MAX_gain *= 0.95f;      // reduce MAX_gain over time, this is used as a peak gain messurement in meter UI fill
                MAX_gain2 *= 0.95f;

                if(DeviceComponentArray.meterDict[meterTag] )
                {
                    DeviceComponentArray.meterDict[meterTag].fillAmount = MAX_gain;      // this is set in the processBuffer method
                }
                // meterTag is a string value, ex: 'Ch-1', that should also match a key in DeviceComponentArray.meterDict dictionary
            }
        }

        public override void ProcessBuffer()
        {
            // Muted buffers are zeroed but still forwarded below, so downstream nodes receive
            // silence and their call counts stay in step.
            if(Mute)
            {
                for(int i = 0; i < this.bufferStream.Length; i++)
                {
                    this.bufferStream[i] = 0;
                }
            }
            else
            {
                ProcessBuffer_Gain(this.bufferStream, this.bufferStream.Length, this.Gain); // Audio Processing in C++!
            
                for(int i = 0; i < this.bufferStream.Length; i += 2)
                {
                    // Only left samples, after gain, feed the peak hold.
                    MAX_gain = (MAX_gain > Mathf.Abs(bufferStream[i]))? MAX_gain : Mathf.Abs(bufferStream[i]);
                                // set MAX_gain hold value if the new incoming signal is less than MAX_gain & incoming signal is >= 0
                }
                
            }
            base.ProcessBuffer();
        }

        //============= User Input Function ===============

        public override void ParamInput(IOnodeModuleType modType, ModuleParamType paramType, int subID, float value) // has error checking
        {
            if (!CheckType(modType))
                return;

            base.ParamInput(modType, paramType, subID, value);
            // Whatever AudioUtilities.ScaleRangeDbToA returns is clamped to 0–10 by the Gain
            // setter.
            Gain = AudioUtilities.ScaleRangeDbToA(value, 0f, 100f, -15f, 15f);
        }

        //============ Return ToolTip Value ===============

        public override string[] GetParamValue(ModuleParamType paramType, int subID)
        {
            return BuildToolTip("Input Gain", AudioUtilities.AtoDb(Gain).ToString("0.00"), "dB");
        }
    }
}
