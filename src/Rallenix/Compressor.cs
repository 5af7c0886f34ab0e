/*
 * The outboard compressor node of the LA-2A, LA-3A and TubeTech devices. While isPowered is set,
 * ProcessBuffer follows the level of the input-gained buffer with an Envelope, the way CompGate's
 * compressor does, and above Threshold lowers it so that the level over the threshold is divided by
 * the ratio. It records the peak gain reduction, which VUmeter3D shows and Update lets fall by 0.95
 * a frame. Unpowered, the buffer passes on untouched.
 */
using System;
using IOspace2;
using Rallenix.Utils;
using UnityEngine;

namespace Rallenix
{
    public class Compressor : IOnode
    {
        private const float Ratio = 4f;
        [SerializeField] private float _inputGain = 1f, _threshold = 0.5f;
        private Envelope envelope = new Envelope(0.01f, 0.5f);

        /// <summary>
        /// Linear gain applied before the level is measured, held to 0..2.
        /// </summary>
        public float InputGain { get { return _inputGain; } set { _inputGain = Mathf.Clamp(value, 0f, 2f); } }
        /// <summary>
        /// Level above which the signal is reduced, held to 0..1.
        /// </summary>
        public float Threshold { get { return _threshold; } set { _threshold = Mathf.Clamp(value, 0f, 1f); } }
        /// <summary>
        /// Envelope times in seconds, held to 0..1.
        /// </summary>
        public float Attack { get { return envelope.Attack; } set { envelope.Attack = Mathf.Clamp(value, 0f, 1f); } }
        public float Release { get { return envelope.Release; } set { envelope.Release = Mathf.Clamp(value, 0f, 1f); } }

        public float MAX_gainReduction;

        void Awake()
        {
            Settings.SampleRate = AudioSettings.outputSampleRate;
        }

        public override void Start()
        {
            base.Start();
            IOname = name + " " + channelID;
            IOnodeData.SendtoDataBases(this);
        }

        public override void Update()
        {
            base.Update();
            MAX_gainReduction *= 0.95f;
        }

        public override void ProcessBuffer()
        {
            // Compresses once, on the last expected call, when every source has added its part.
            if (isPowered && ProcessCount == MaxProcessCount - 1)
            {
                for (int i = 0; i < bufferStream.Length; i += 2)
                {
                    float left = bufferStream[i] * InputGain;
                    float right = bufferStream[i + 1] * InputGain;
                    float level = Mathf.Sqrt(left * left + right * right);
                    float env = envelope.ProcessSample(level);

                    float mod = 1f;
                    if (env > Threshold) mod = (Threshold + (env - Threshold) / Ratio) / env;

                    bufferStream[i] = left * mod;
                    bufferStream[i + 1] = right * mod;
                    MAX_gainReduction = Mathf.Max(MAX_gainReduction, level * (1f - mod));
                }
            }
            base.ProcessBuffer();
        }

        public override void ParamInput(IOnodeModuleType modType, ModuleParamType paramType, int subID, float value)
        {
            if (!CheckType(modType)) return;
            base.ParamInput(modType, paramType, subID, value);

            switch (paramType)
            {
                case ModuleParamType.Input_Gain:
                    InputGain = value / 50f;
                    break;
                case ModuleParamType.Threshold:
                    Threshold = value / 100f;
                    break;
                case ModuleParamType.Attack:
                    Attack = value / 100f;
                    break;
                case ModuleParamType.Release:
                    Release = value / 100f;
                    break;
                case ModuleParamType.PowerOnOff:
                    isPowered = Convert.ToBoolean(value);
                    break;
            }
        }

        public override string[] GetParamValue(ModuleParamType paramType, int subID)
        {
            string[] result = new string[3];
            switch (paramType)
            {
                case ModuleParamType.Input_Gain:
                    result = BuildToolTip("Gain", AudioUtilities.AtoDb(InputGain).ToString("0.00"), "dB");
                    break;
                case ModuleParamType.Threshold:
                    result = BuildToolTip("Threshold", Threshold.ToString("0.00"));
                    break;
                case ModuleParamType.Attack:
                    result = BuildToolTip("Attack", Attack.ToString("0.00"), "s");
                    break;
                case ModuleParamType.Release:
                    result = BuildToolTip("Release", Release.ToString("0.00"), "s");
                    break;
                case ModuleParamType.PowerOnOff:
                    result = BuildToolTip("Power", Bool2Text(isPowered));
                    break;
            }
            return result;
        }
    }
}
