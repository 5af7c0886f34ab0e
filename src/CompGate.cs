/*
 * Applies a compressor and then a noise gate in place to a node's interleaved stereo buffer. Each
 * stage drives its own Envelope follower with the per-frame magnitude sqrt(L²+R²). ProcessBuffer
 * runs the stages only when DynOn is set, each gated by CompOn and GateOn, and then hands the
 * buffer to the base node. The processing methods leave per-buffer peaks in the MAX fields, which
 * Update decays every frame and writes to two meter Images. ParamInput and GetParamValue map
 * parameter types to the comp or gate fields, with subID 0 selecting the compressor and 1 the
 * gate.
 */
using UnityEngine;
using Rallenix.Utils;
using IOspace2;

public class CompGate : IOnode
{
    /// <summary>
    /// Compressor settings. The properties below clamp writes to their ranges, but serialized
    /// values and ParamInput can set these fields directly.
    /// </summary>
    [SerializeField] private float comp_inputGain = 1, comp_threshold = 0.247f, comp_attack = 0.0001f, comp_dryGain = 0, comp_compressedGain = 1, comp_outputGain = 1;
    [SerializeField] public float comp_slope = 1.727f, comp_release = 0.68f;
    /// <summary>
    /// Per-frame scratch values of CompProcessing: the envelope output and the magnitude of the
    /// compressed stereo pair.
    /// </summary>
    private float comp_env, comp_mergedData;
    public float compInputGain { get { return comp_inputGain; } set { comp_inputGain = Mathf.Clamp(value, 0, 3); } }
    public float compThreshold { get { return comp_threshold; } set { comp_threshold = Mathf.Clamp(value, 0, 1); } }
    public float compSlope { get { return comp_slope; } set { comp_slope = Mathf.Clamp(value, 0, 2); } }
    /// <summary>
    /// Also pushes the clamped value into comp_envelope, so this setter needs Awake to have created
    /// the envelope first.
    /// </summary>
    public float compAttack
    {
        get { return comp_attack; }
        set
        {
            comp_attack = Mathf.Clamp(value, 0, 1);
            comp_envelope.Attack = comp_attack;
        }
    }
    public float compRelease
    {
        get { return comp_release; }
        set
        {
            comp_release = Mathf.Clamp(value, 0, 1);
            comp_envelope.Release = comp_release;
        }
    }
    public float compDryGain { get { return comp_dryGain; } set { comp_dryGain = Mathf.Clamp(value, 0, 5); } }
    public float compCompressedGain { get { return comp_compressedGain; } set { comp_compressedGain = Mathf.Clamp(value, 0, 5); } }
    public float compOutputGain { get { return comp_outputGain; } set { comp_outputGain = Mathf.Clamp(value, 0, 5); } }

    [SerializeField] public Envelope comp_envelope;
    [SerializeField] private Envelope gate_envelope;

    /// <summary>
    /// Unity calls OnEnable after Awake, so the gate envelope is built when the component is
    /// enabled, from gateAttack and gateRelease as they stand then.
    /// </summary>
    private void OnEnable()
    {
        sampleRate = AudioSettings.outputSampleRate;

        gate_envelope = new Envelope(gateAttack, gateRelease);
    }

    [SerializeField] private float gate_inputGain = 1, gate_threshold = 0.247f, gate_outputGain = 1, gate_attack;
    [SerializeField] public float gate_release = 0.75f;
    public float gateInputGain
    {
        get { return gate_inputGain; }
        set
        {
            // Skips the write when the incoming value equals the stored one; the comparison uses
            // the value before clamping.
            if (value == gate_inputGain) return;
            gate_inputGain = Mathf.Clamp(value, 0, 3);
        }
    }
    public float gateThreshold
    {
        get { return gate_threshold; }
        set
        {
            if (value == gate_threshold) return;
            gate_threshold = Mathf.Clamp(value, 0, 1);
        }
    }
    public float gateAttack
    {
        get { return gate_attack; }
        set
        {
            if (value == gate_attack) return;
            gate_attack = Mathf.Clamp(value, 0, 1);
            gate_envelope.Attack = gate_attack;
        }
    }
    public float gateRelease
    {
        get { return gate_release; }
        set
        {
            if (value == gate_release) return;
            gate_release = Mathf.Clamp(value, 0, 1);
            gate_envelope.Release = gate_release;
        }
    }
    public float gateOutputGain
    {
        get { return gate_outputGain; }
        set
        {
            if (value == gate_outputGain) return;
            gate_outputGain = Mathf.Clamp(value, 0, 5);
        }
    }

    /// <summary>
    /// Registers the node with IOnodeData under its GameObject name, records the output sample rate
    /// in Settings, and builds the compressor envelope that compAttack and compRelease write into.
    /// </summary>
    void Awake()
    {
        IOname = this.name;

        IOnodeData.SendtoDataBases(this);

        Settings.SampleRate = AudioSettings.outputSampleRate;


        comp_envelope = new Envelope(compAttack, compRelease);

    }

    /// <summary>
    /// comp_rms and comp_compressMod hold the current frame's input magnitude and gain factor
    /// during CompProcessing.
    /// </summary>
    private float gate_env, comp_rms, comp_compressMod;

    private float sampleRate;

    /// <summary>
    /// Two-element scratch arrays, one slot per stereo channel, allocated on first use in
    /// CompProcessing.
    /// </summary>
    private float[] comp_input, comp_compressed, comp_dry;
    /// <summary>
    /// Peak levels of the last processed buffer. Each processing pass resets them to zero, and
    /// Update decays them for the meters.
    /// </summary>
    public float comp_MAX_inputGain, comp_MAX_compressedGain, comp_MAX_dryGain, comp_MAX_outputGain, comp_MAX_gainReduction;
    public float gate_MAX_inputGain, gate_MAX_outputGain, gate_MAX_gateState;

    /// <summary>
    /// DynOn enables the whole dynamics section; CompOn and GateOn select its stages inside it.
    /// </summary>
    public bool CompOn, GateOn, DynOn;

    public override void Update()
    {
        base.Update();

        // Decays each peak by 5% per frame so the meters fall back smoothly; a peak of 1.0 drops
        // to about 0.60 after ten frames without a new buffer.
        comp_MAX_inputGain *= 0.95f;
        comp_MAX_compressedGain *= 0.95f;
        comp_MAX_dryGain *= 0.95f;
        comp_MAX_outputGain *= 0.95f;
        comp_MAX_gainReduction *= 0.95f;

        gate_MAX_inputGain *= 0.95f;
        gate_MAX_outputGain *= 0.95f;
        gate_MAX_gateState *= 0.95f;

        // Meter keys are built from channelID. For example, channel 3 uses CompGate3-L for gain
        // reduction and CompGate3-R for gate state, or CompGateEXT_3-L/-R when the name contains
        // EXT. The Images must be in meterDict, or the dictionary indexer throws.
        if (name.Contains("CompGate"))
        {
            if (!name.Contains("EXT"))
            {
                DeviceComponentArray.meterDict["CompGate" + channelID.ToString() + "-L"].fillAmount = comp_MAX_gainReduction;
                DeviceComponentArray.meterDict["CompGate" + channelID.ToString() + "-R"].fillAmount = gate_MAX_gateState;
            }
            else
            {
                DeviceComponentArray.meterDict["CompGateEXT_" + channelID.ToString() + "-L"].fillAmount = comp_MAX_gainReduction;
                DeviceComponentArray.meterDict["CompGateEXT_" + channelID.ToString() + "-R"].fillAmount = gate_MAX_gateState;
            }
        }
    }
    public override void ProcessBuffer()
    {
        // Compression runs before gating, so the gate sees the compressed signal; the base call
        // receives the buffer whether or not either stage ran.
        if (DynOn)
        {
            if (CompOn) CompProcessing();
            if (GateOn) GateProcessing();
        }

        base.ProcessBuffer();
    }
    /// <summary>
    /// Works in place on interleaved stereo, stepping two samples per frame, so it relies on an
    /// even buffer length.
    /// </summary>
    private void GateProcessing()
    {
        gate_MAX_inputGain = 0;
        gate_MAX_outputGain = 0;
        gate_MAX_gateState = 0;

        for (int i = 0; i < bufferStream.Length; i += 2)
        {
            

            // Input gain is applied to the buffer itself, so it stays in the output even while the
            // gate is open.
            bufferStream[i] *= gateInputGain;
            bufferStream[i + 1] *= gateInputGain;

            float rms = Mathf.Sqrt(bufferStream[i] * bufferStream[i] + bufferStream[i + 1] * bufferStream[i + 1]);
            float env = gate_envelope.ProcessSample(rms);

            float gateMod = 1;
            // Below threshold the gain becomes (env/4)^4 rather than zero: env 0.1 gives 0.025^4,
            // about 3.9e-7, so the gate closes progressively as the envelope falls.
            if (env < gateThreshold) gateMod = Mathf.Pow(env / 4, 4);

            bufferStream[i] *= gateMod * gateOutputGain;
            bufferStream[i + 1] *= gateMod * gateOutputGain;

            float outVal = (Mathf.Abs(bufferStream[i]) + Mathf.Abs(bufferStream[i + 1])) / 2;
            gate_MAX_inputGain = gate_MAX_inputGain > Mathf.Abs(rms) ? gate_MAX_inputGain : Mathf.Abs(rms);
            gate_MAX_outputGain = gate_MAX_outputGain > outVal ? gate_MAX_outputGain : outVal;
            // Holds the largest gain of the buffer, so any frame with the gate open makes this
            // meter read 1.
            gate_MAX_gateState = gate_MAX_gateState > gateMod ? gate_MAX_gateState : gateMod;
        }
    }
    private void CompProcessing()
    {
        comp_MAX_inputGain = 0;
        comp_MAX_outputGain = 0;
        comp_MAX_compressedGain = 0;
        comp_MAX_dryGain = 0;
        comp_MAX_gainReduction = 0;
        // Without an envelope the buffer passes through unchanged and the compressor meters read
        // zero.
        if (null == comp_envelope) return;

        if (null == comp_input || comp_input.Length != 2)
        {
            comp_input = new float[2];
            comp_compressed = new float[2];
            comp_dry = new float[2];
        }
        for (int i = 0; i < bufferStream.Length; i += 2)
        {
            comp_rms = 0;
            for (int j = 0; j < 2; ++j)
            {
                comp_input[j] = bufferStream[i + j] * compInputGain;
                comp_rms += comp_input[j] * comp_input[j];
            }
            // This is the frame magnitude sqrt(L²+R²): for example, L 0.3 and R 0.4 give 0.5.
            comp_rms = Mathf.Pow(comp_rms, 0.5f);
            comp_env = comp_envelope.ProcessSample(comp_rms);

            comp_compressMod = 1;
            // Above threshold the excess is divided by compSlope, and the factor is that target
            // level over the envelope. Threshold 0.247, slope 1.727 and env 0.5 give (0.247 +
            // 0.253/1.727)/0.5 ≈ 0.787. A slope below 1 would push the factor above 1, which the
            // clamp caps.
            if (comp_env > compThreshold) comp_compressMod = Mathf.Clamp((compThreshold + (comp_env - compThreshold) / compSlope) / comp_env, 0, 1);

            comp_mergedData = 0;
            for (int j = 0; j < 2; ++j)
            {
                comp_compressed[j] = comp_input[j] * comp_compressMod;

                comp_mergedData += comp_compressed[j] * comp_compressed[j];

                // Output is compressed times compCompressedGain plus dry input times compDryGain,
                // all scaled by compOutputGain; with the default gains 1, 0 and 1 only the
                // compressed signal is heard.
                bufferStream[i + j] = (comp_compressed[j] * compCompressedGain + comp_input[j] * compDryGain) * compOutputGain;
            }
            comp_mergedData = Mathf.Pow(comp_mergedData, 0.5f);

            comp_MAX_inputGain = Mathf.Max(comp_MAX_inputGain, comp_rms);
            comp_MAX_compressedGain = Mathf.Max(comp_MAX_compressedGain, comp_mergedData * compCompressedGain);
            comp_MAX_dryGain = Mathf.Max(comp_MAX_dryGain, comp_rms * compDryGain);
            comp_MAX_outputGain = Mathf.Max(comp_MAX_outputGain, Mathf.Sqrt(Mathf.Pow(bufferStream[i], 2) + Mathf.Pow(bufferStream[i + 1], 2)));
            // Gain reduction is input magnitude minus compressed magnitude: 0.5 in with factor
            // 0.787 gives about 0.39 out, so the meter reads about 0.11.
            comp_MAX_gainReduction = Mathf.Max(comp_MAX_gainReduction, comp_rms - comp_mergedData);
        }
    }

    /// <summary>
    /// Parameters for other module types are ignored. Values arrive scaled by 100, so 50 becomes
    /// 0.5. For Threshold, Attack and Release, subID 0 is the compressor and 1 the gate; other
    /// subIDs change nothing.
    /// </summary>
    public override void ParamInput(IOnodeModuleType modType, ModuleParamType paramType, int subID, float value)
    {
        if (!CheckType(modType)) return;

        base.ParamInput(modType, paramType, subID, value);
        switch (paramType)
        {
            case ModuleParamType.Ratio:
                // Ratio writes the compressed-signal gain field directly, without the 0–5 clamp of
                // compCompressedGain.
                comp_compressedGain = value / 100;
                break;
            case ModuleParamType.Threshold:

                if (subID == 0)
                {
                    comp_threshold = value / 100;
                }
                if (subID == 1)
                {
                    gate_threshold = value / 100;
                }
                break;
            case ModuleParamType.Release:
                if (subID == 0)
                {
                    // Release and Attack go through the properties, so the values are clamped and
                    // also reach the envelopes.
                    compRelease = value / 100;
                }
                if (subID == 1)
                {
                    gateRelease = value / 100;
                }
                break;
            case ModuleParamType.Dyn1_2:
                // Convert.ToBoolean treats only 0 as false, so any non-zero value switches the
                // stage on.
                CompOn = System.Convert.ToBoolean(value);
                break;
            case ModuleParamType.PowerOnOff:
                DynOn = System.Convert.ToBoolean(value);
                break;
            case ModuleParamType.Attack:

                if (subID == 0)
                {
                    compAttack = value / 100;
                }
                if (subID == 1)
                {
                    gateAttack = value / 100;
                }

                break;
            case ModuleParamType.Ch_Gain:
                gateOutputGain = value / 100;
                break;
                
            default:
                break;
        }
    }

    /// <summary>
    /// Builds tooltip text for a parameter; unmatched types or subIDs return the initial array of
    /// three nulls.
    /// </summary>
    public override string[] GetParamValue(ModuleParamType paramType, int subID)
    {
        string[] result = new string[3];

        switch (paramType)
        {
            case ModuleParamType.Ratio:
                result = BuildToolTip("Ratio", comp_compressedGain.ToString("0.00"), "");
                break;
            case ModuleParamType.Threshold:

                if (subID == 0)
                {
                    result = BuildToolTip("Threshold", comp_threshold.ToString("0.00"), "");
                }
                if (subID == 1)
                {
                    result = BuildToolTip("Threshold", gate_threshold.ToString("0.00"), "");
                }
                break;
            case ModuleParamType.Release:
                if (subID == 0)
                {
                    result = BuildToolTip("Release", comp_release.ToString("0.00"), "");
                }
                if (subID == 1)
                {
                    result = BuildToolTip("Release", gate_release.ToString("0.00"), "");
                }
                break;
            case ModuleParamType.Dyn1_2:
                result = BuildToolTip("Comp On/Off", CompOn.ToString(), "");
                break;
            case ModuleParamType.PowerOnOff:
                result = BuildToolTip("Dyn In", DynOn.ToString(), "");
                break;
            case ModuleParamType.Attack:

                if (subID == 0)
                {
                    result = BuildToolTip("Attack", comp_attack.ToString("0.00"), "");
                }
                if (subID == 1)
                {
                    result = BuildToolTip("Attack", gateAttack.ToString("0.00"), "");
                }

                break;
            case ModuleParamType.Ch_Gain:
                // Shows the linear gate output gain in decibels, converted by
                // AudioUtilities.AtoDb.
                result = BuildToolTip("Gain", AudioUtilities.AtoDb(gate_outputGain).ToString("0.00"), "db");
                break;
        }

        return result;
    }


}
