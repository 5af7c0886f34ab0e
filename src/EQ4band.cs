/*
 * Applies an in-place equaliser to an interleaved sample buffer whenever EQin is set, running the
 * bands over bufferStream in ProcessBuffer before the base class handles it. Each band is a
 * state-variable filter. Its frequency and damping coefficients are derived from the clamped
 * control properties by UpdateFrequency and UpdateDamp, and these also copy them, along with gain
 * and drive through UpdateMF, into cfa.mf. The bands run in series: HF first, then HM and LM only
 * when is4band is true, then LF. Each band reads the sample as the previous band left it and adds
 * its own filtered output scaled by its gain. ParamInput maps 0 to 100 control values onto HF and
 * LF gain and frequency and the on/off toggle, and GetParamValue formats the same values for
 * display.
 */
using System;
using UnityEngine;
using IOspace2;

/// <summary>
/// Calculations adapted from LADSPA 4-band EQ plugin, original code in cmt.c
/// </summary>
public class EQ4band : IOnode
{
    /// <summary>
    /// Receives a copy of every derived coefficient, gain and drive through UpdateFrequency,
    /// UpdateDamp and UpdateMF.
    /// </summary>
    cFilter cfa = new cFilter();

    /// <summary>
    /// Set in Start to twice the output sample rate and zero until then. UpdateFrequency divides by
    /// it, so a band frequency set before Start gives NaN coefficients until Start recomputes them.
    /// </summary>
    private float sampleFrequency;
    /// <summary>
    /// Master switch read by ProcessBuffer. When false the buffer is not touched by the bands and
    /// the filter states stay frozen.
    /// </summary>
    public bool EQin;
    /// <summary>
    /// Number of filter iterations per sample. It also divides the tuning frequency in
    /// UpdateFrequency, so changing it alters both the effect strength and the coefficients.
    /// </summary>
    int passes = 2;

    /// <summary>
    /// Inspector edits are limited only by the Range attributes and do not refresh the
    /// coefficients. The properties below apply the same limits in code and do refresh them.
    /// </summary>
    [SerializeField, Range(50,12000)] private float _frequency_HF = 440; //440 = middle A
    [SerializeField, Range(0.0f, 1.0f)] private float _resonance_HF = 0.50f; //The Q factor controls the width of the bump
    [SerializeField, Range(0.0f, 0.1f)] private float _drive_HF = 0.1f;
    /// <summary>
    /// freq_* is each band's tuning coefficient and damp_* its damping, both derived in
    /// UpdateFrequency and UpdateDamp and read per sample in oldEQmethod.
    /// </summary>
    private double freq_HF;
    [SerializeField, Range(-1.0f, 1.0f)] private float _additiveGain_HF = 0;
    private double damp_HF;

    [SerializeField, Range(50, 12000)] private float _frequency_HM = 440; //440 = middle A
    [SerializeField, Range(0.0f, 1.0f)] private float _resonance_HM = 0.50f; //The Q factor controls the width of the bump
    [SerializeField, Range(0.0f, 0.1f)] private float _drive_HM = 0.1f;
    private double freq_HM;
    [SerializeField, Range(-1.0f, 1.0f)] private float _additiveGain_HM = 0;
    private double damp_HM;

    [SerializeField, Range(50, 12000)] private float _frequency_LM = 440; //440 = middle A
    [SerializeField, Range(0.0f, 1.0f)] private float _resonance_LM = 0.50f; //The Q factor controls the width of the bump
    [SerializeField, Range(0.0f, 0.1f)] private float _drive_LM = 0.1f;
    private double freq_LM;
    [SerializeField, Range(-1.0f, 1.0f)] private float _additiveGain_LM = 0;
    private double damp_LM;

    [SerializeField, Range(50, 12000)] private float _frequency_LF = 440; //440 = middle A
    [SerializeField, Range(0.0f, 1.0f)] private float _resonance_LF = 0.50f; //The Q factor controls the width of the bump
    [SerializeField, Range(0.0f, 0.1f)] private float _drive_LF = 0.1f;
    private double freq_LF;
    [SerializeField, Range(-1.0f, 1.0f)] private float _additiveGain_LF = 0;
    private double damp_LF;

    /// <summary>
    /// When false the HM and LM stages are skipped and LF reads the sample straight after the HF
    /// stage.
    /// </summary>
    public bool is4band;

    public override void Start()
    {
        // The node name is suffixed with channelID before registering, so each channel's instance
        // gets its own IOname.
        IOname = name + " " + channelID;
        IOnodeData.SendtoDataBases(this);

        // sampleFrequency has to be set before UpdateFrequency because the coefficients divide by
        // it. UpdateFrequency already runs UpdateDamp and UpdateMF, so the two calls after it
        // repeat that work.
        sampleFrequency = 2f * AudioSettings.outputSampleRate;
        UpdateFrequency();
        UpdateDamp();
        UpdateMF();
    }

    //This high frequency band starts from the maximum cutoff Hz value and goes down, it mostly deals with a narrow band of harmonic high end, mostly adding Clarity and Sparkle, but can sound harsh in large doses.
    public float Frequency_HF
    {
        get => _frequency_HF;
        set
        {
            // The lower clamp keeps the tuning coefficient above zero, so 2 / freq in UpdateDamp
            // never divides by zero once sampleFrequency is set.
            _frequency_HF = Mathf.Clamp(value, 50, 12000); //Higher than 20kHz results in unpredicatble sound
            UpdateFrequency();
        }
    }
    public float Resonance_HF
    {
        get => _resonance_HF;
        set
        {
            // Resonance feeds the term 2 * (1 - resonance^0.25): 0.5 gives about 0.318, 1 gives no
            // damping and 0 gives 2, before the frequency caps in UpdateDamp apply.
            _resonance_HF = Mathf.Clamp(value, 0.0f, 1.0f);
            UpdateDamp();
        }
    }
    public float Drive_HF
    {
        get => _drive_HF;
        set
        {
            // Drive only changes the cubic term in oldEQmethod, which reads the property directly,
            // so no coefficient update is needed. cfa.mf keeps its old drive until UpdateMF next
            // runs.
            _drive_HF = Mathf.Clamp(value, 0.0f, 0.1f);
        }
    }
    public float AdditiveGain_HF
    {
        get => _additiveGain_HF;
        set
        {
            // Gain multiplies the band's filter output before it is added to the sample: -1
            // subtracts it, 0 leaves it out and 1 adds it once more.
            _additiveGain_HF = Mathf.Clamp(value, -1, 1f);
            UpdateDamp();
        }
    }

    //This frequency band lives in the High-mids and deals with a band of mid-bass -mids, mostly adding presense and shrill over-crispness to mids. Can also be used in CUT by dipping instead of boosting.
    public float Frequency_HM
    {
        get => _frequency_HM;
        set
        {
            _frequency_HM = Mathf.Clamp(value, 50, 12000); //Higher than 20kHz results in unpredicatble sound
            UpdateFrequency();
        }
    }
    public float Resonance_HM
    {
        get => _resonance_HM;
        set
        {
            _resonance_HM = Mathf.Clamp(value, 0.0f, 1.0f);
            UpdateDamp();
        }
    }
    public float Drive_HM
    {
        get => _drive_HM;
        set
        {
            _drive_HM = Mathf.Clamp(value, 0.0f, 0.1f);
        }
    }
    public float AdditiveGain_HM
    {
        get => _additiveGain_HM;
        set
        {
            // Unlike the HF and LF gain setters, this one does not reach UpdateMF, so cfa.mf keeps
            // the old HM gain until another setter runs it. The processing loop reads the property
            // directly.
            _additiveGain_HM = Mathf.Clamp(value, -1f, 1f);
        }
    }

    //This frequency band lives in the low-mids and deals with a band of mid-bass mids, mostly adding bass-mids (punchiness) when boosted.
    public float Frequency_LM
    {
        get => _frequency_LM;
        set
        {
            _frequency_LM = Mathf.Clamp(value, 50, 12000); //Higher than 20kHz results in unpredicatble sound
            UpdateFrequency();
        }
    }
    public float Resonance_LM
    {
        get => _resonance_LM;
        set
        {
            _resonance_LM = Mathf.Clamp(value, 0.0f, 1.0f);
            UpdateDamp();
        }
    }
    public float Drive_LM
    {
        get => _drive_LM;
        set
        {
            _drive_LM = Mathf.Clamp(value, 0.0f, 0.1f);
        }
    }
    public float AdditiveGain_LM
    {
        get => _additiveGain_LM;
        set
        {
            _additiveGain_LM = Mathf.Clamp(value, -1f, 1f);
        }
    }

    //This low frequency band starts from the very bottom Hz and goes up. It mostly deals with a narrow band of Low end, mostly adding Sub-bass if boosted. 
    public float Frequency_LF
    {
        get => _frequency_LF;
        set
        {
            _frequency_LF = Mathf.Clamp(value, 50, 12000); //Higher than 20kHz results in unpredicatble sound
            UpdateFrequency();
        }
    }
    public float Resonance_LF
    {
        get => _resonance_LF;
        set
        {
            _resonance_LF = Mathf.Clamp(value, 0.0f, 1.0f);
            UpdateDamp();
        }
    }
    public float Drive_LF
    {
        get => _drive_LF;
        set
        {
            _drive_LF = Mathf.Clamp(value, 0.0f, 0.1f);
        }
    }
    public float AdditiveGain_LF
    {
        get => _additiveGain_LF;
        set
        {
            _additiveGain_LF = Mathf.Clamp(value, -1f, 1f);
            UpdateDamp();
        }
    }
    /// <summary>
    /// Maps each cutoff to the coefficient 2 * sin(pi * f / (sampleFrequency * passes)). At a 48000
    /// Hz output rate sampleFrequency is 96000 and the divisor 192000, so 440 Hz gives about 2 *
    /// sin(0.0072) = 0.0144.
    /// </summary>
    private void UpdateFrequency()
    {
        freq_HF = 2 * Math.Sin(Math.PI * Frequency_HF / (sampleFrequency * passes));
        freq_HM = 2 * Math.Sin(Math.PI * Frequency_HM / (sampleFrequency * passes));
        freq_LM = 2 * Math.Sin(Math.PI * Frequency_LM / (sampleFrequency * passes));
        freq_LF = 2 * Math.Sin(Math.PI * Frequency_LF / (sampleFrequency * passes));
        cfa.mf.freq_HF = (float)freq_HF;
        cfa.mf.freq_HM = (float)freq_HM;
        cfa.mf.freq_LM = (float)freq_LM;
        cfa.mf.freq_LF = (float)freq_LF;

        //Need to update damp here too, because freq is used to determine value
        UpdateDamp();
    }
    /// <summary>
    /// Damping is the smallest of the resonance term and two limits, 2 - freq and 2 / freq - freq /
    /// 2. For freq 0.0144 and resonance 0.5 the limits are about 1.986 and 138.9, so the resonance
    /// term 0.318 wins. High freq values pull damp down to the limits instead.
    /// </summary>
    private void UpdateDamp()
    {
        damp_HF = (Math.Min(2 * (1 - Math.Pow(Resonance_HF, 0.25f)), Math.Min(2f - freq_HF, 2f / freq_HF - freq_HF * 0.5f)));
        damp_HM = (Math.Min(2 * (1 - Math.Pow(Resonance_HM, 0.25f)), Math.Min(2f - freq_HM, 2f / freq_HM - freq_HM * 0.5f)));
        damp_LM = (Math.Min(2 * (1 - Math.Pow(Resonance_LM, 0.25f)), Math.Min(2f - freq_LM, 2f / freq_LM - freq_LM * 0.5f)));
        damp_LF = (Math.Min(2 * (1 - Math.Pow(Resonance_LF, 0.25f)), Math.Min(2f - freq_LF, 2f / freq_LF - freq_LF * 0.5f)));

        cfa.mf.damp_HF = (float)damp_HF;
        cfa.mf.damp_HM = (float)damp_HM;
        cfa.mf.damp_LM = (float)damp_LM;
        cfa.mf.damp_LF = (float)damp_LF;

        // Ending with UpdateMF means any setter that reaches UpdateDamp refreshes all of cfa.mf,
        // gains and drives included.
        UpdateMF();
    }

    //Split to a separate method so it can be updated more dynamically
    private void UpdateMF()
    {
        cfa.mf.AdditiveGain_HF = AdditiveGain_HF;
        cfa.mf.AdditiveGain_HM = AdditiveGain_HM;
        cfa.mf.AdditiveGain_LF = AdditiveGain_LF;
        cfa.mf.AdditiveGain_LM = AdditiveGain_LM;

        cfa.mf.Drive_HF = Drive_HF;
        cfa.mf.Drive_HM = Drive_HM;
        cfa.mf.Drive_LM = Drive_LM;
        cfa.mf.Drive_LF = Drive_LF;
    }

    double[] notch = new double[2];

    //Band_HF values
    double[] low_HF = new double[2];
    /// <summary>
    /// Filter state per band, indexed by the sample's position in its interleaved pair. It persists
    /// between buffers, so each filter continues from where the previous callback left it.
    /// </summary>
    double[] high_HF = new double[2];
    double[] band_HF = new double[2];
    double[] output_HF = new double[2];

    //values HM
    double[] low_HM = new double[2];
    double[] high_HM = new double[2];
    double[] band_HM = new double[2];
    double[] output_HM = new double[2];

    //values LM
    double[] low_LM = new double[2];
    double[] high_LM = new double[2];
    double[] band_LM = new double[2];
    double[] output_LM = new double[2];

    //Band_LF values
    double[] low_LF = new double[2];
    double[] high_LF = new double[2];
    double[] band_LF = new double[2];
    double[] output_LF = new double[2];

    /// <summary>
    /// Input to each stage in turn: input feeds HF, input2 HM, input3 LM and input4 LF, each read
    /// from bufferStream after the previous stage has added to it.
    /// </summary>
    double[] input = new double[2];
    double[] input2 = new double[2];
    double[] input3 = new double[2];
    double[] input4 = new double[2];
    /// <summary>
    /// Walks bufferStream two samples at a time and processes each sample of the pair through the
    /// bands in place. Each pass does high = in - low - damp * band, band += freq * high minus a
    /// cubic limit, and low += freq * band. The cubic coefficient is 0.101 - drive, so drive 0.1
    /// gives 0.001 and drive 0 gives 0.101: higher drive limits less.
    /// </summary>
    private void oldEQmethod()
    {
        for (var i = 0; i < bufferStream.Length; i += 2)
        {
            for (var j = 0; j < 2; j++)
            {
                // Magnitudes under 1e-7 are flushed to exactly zero before entering the filter.
                input[j] = Math.Abs(bufferStream[i + j]) > 0.0000001 ? bufferStream[i + j] : 0; //Needs to be positive
                output_HF[j] = 0;
                output_HM[j] = 0;
                output_LM[j] = 0;
                output_LF[j] = 0;


                //Run through 2 passes for stronger effect
                for (var times = 0; times < passes; times++)
                {

                    //Unrolled calcs. Note: class use Math.Sin and Math.Pow, paste of: 
                    high_HF[j] = input[j] - low_HF[j] - damp_HF * band_HF[j];
                    band_HF[j] = freq_HF * high_HF[j] + band_HF[j] - (0.1f - Drive_HF + 0.001f) * Math.Pow(band_HF[j], 3);
                    low_HF[j] = freq_HF * band_HF[j] + low_HF[j];
                }

                //Additive Gain stage
                bufferStream[i + j] += (float)high_HF[j] * AdditiveGain_HF;

                //Obiously can use temp to hold updated instead of an array, but was not sure how.. 
                input2[j] = Math.Abs(bufferStream[i + j]) > 0.0000001 ? bufferStream[i + j] : 0;

                //Run HM
                if (is4band == true)
                {
                    for (var times = 0; times < passes; times++)
                    {
                        //Unrolled calc of HM
                        high_HM[j] = input2[j] - low_HM[j] - damp_HM * band_HM[j];
                        band_HM[j] = freq_HM * high_HM[j] + band_HM[j] - (0.1f - Drive_HM + 0.001f) * Math.Pow(band_HM[j], 3);
                        low_HM[j] = freq_HM * band_HM[j] + low_HM[j];
                    }

                    // HM and LM add their band-pass output, whereas HF adds its high-pass and LF
                    // its low-pass output.
                    bufferStream[i + j] += (float)band_HM[j] * AdditiveGain_HM;

                    input3[j] = Math.Abs(bufferStream[i + j]) > 0.0000001 ? bufferStream[i + j] : 0;

                    //Run LM
                    //Run through 2 passes for stronger effect
                    for (var times = 0; times < passes; times++)
                    {
                        //Unrolled calc of LM
                        high_LM[j] = input3[j] - low_LM[j] - damp_LM * band_LM[j];
                        band_LM[j] = freq_LM * high_LM[j] + band_LM[j] - (0.1f - Drive_LM + 0.001f) * Math.Pow(band_LM[j], 3);
                        low_LM[j] = freq_LM * band_LM[j] + low_LM[j];
                    }

                    bufferStream[i + j] += (float)band_LM[j] * AdditiveGain_LM;

                    input4[j] = Math.Abs(bufferStream[i + j]) > 0.0000001 ? bufferStream[i + j] : 0;
                }
                else
                {
                    // Bypass path: LF receives the sample exactly as the HF stage left it.
                    input4[j] = input2[j];
                }

                //Run LF
                for (var times = 0; times < passes; times++)
                {
                    //Unrolled calc of LF
                    high_LF[j] = input4[j] - low_LF[j] - damp_LF * band_LF[j];
                    band_LF[j] = freq_LF * high_LF[j] + band_LF[j] - (0.1f - Drive_LF + 0.001f) * Math.Pow(band_LF[j], 3);
                    low_LF[j] = freq_LF * band_LF[j] + low_LF[j];
                }

                // LF adds its low-pass output last, so with gain -1 to 1 it cuts or boosts the low
                // end after every other band has run.
                bufferStream[i + j] += (float)low_LF[j] * AdditiveGain_LF;
            }
        }
    }
    
    /// <summary>
    /// The EQ works in place before the base call, so whatever the base class does with
    /// bufferStream sees the equalised samples.
    /// </summary>
    public override void ProcessBuffer()
    {
        
        if(EQin)  oldEQmethod();

        base.ProcessBuffer();
    }
    //================================================
    //Parameter control, (mod, param,subid, value)
    //================================================
    public override void ParamInput(IOnodeModuleType modType, ModuleParamType paramType, int subID, float value)
    {
        // A message for another module type is ignored entirely, including by the base class.
        if (!CheckType(modType)) return; //Mod check
        base.ParamInput(modType, paramType, subID, value);

        switch (paramType)
        {
            //Gain input
            case ModuleParamType.EQ_Gain:
                // Gain arrives as 0 to 100 and maps linearly to -1 to 1: 0 gives -1, 50 gives 0
                // and 75 gives 0.5. Only subID 0 (HF) and 1 (LF) are handled, so HM and LM get no
                // control input here.
                if (subID == 0)
                    AdditiveGain_HF = (value / 100f) * 2f - 1f;

                if (subID == 1)
                    AdditiveGain_LF = (value / 100f) * 2f - 1f;
                break;
            //Freq input
            case ModuleParamType.EQ_Freq:
                if (subID == 0)
                    Frequency_HF = ScaleRange(value, 0f, 100f, 50f, 12000f);

                // The 40 to 500 range goes through the Frequency_LF setter, whose clamp raises any
                // result below 50 to 50.
                if (subID == 1)
                    Frequency_LF = ScaleRange(value, 0f, 100f, 40f, 500f); //Boosting anything higher than 500 results in HARSH
                break;
            //Toggle input
            case ModuleParamType.EQ_Toggle:
                // Convert.ToBoolean treats any non-zero value as on and exactly 0 as off.
                EQin = Convert.ToBoolean(value);
                break;
        }
    }
    //================================================
    //Parameter Display, (mod, param,subid)
    //================================================
    public override string[] GetParamValue(ModuleParamType paramType, int subID)
    {
        // Starts as three null entries, which is what the caller gets for a paramType or subID not
        // handled below.
        string[] pArray = new string[3];

        switch (paramType)
        {
            case ModuleParamType.EQ_Gain:

                // Gain is shown as the -1 to 1 multiplier times 10 with a dB label, so 0.5
                // displays as 5.
                if (subID == 0) pArray = BuildToolTip("HF Gain", (AdditiveGain_HF * 10).ToString(), "dB");
                if (subID == 1) pArray = BuildToolTip("LF Gain", (AdditiveGain_LF * 10).ToString(), "dB");
                break;

            case ModuleParamType.EQ_Freq:

                if (subID == 0) pArray = BuildToolTip("HF Freq", (Frequency_HF).ToString(), "Hz");
                if (subID == 1) pArray = BuildToolTip("LF Freq", (Frequency_LF).ToString(), "Hz");
                break;

            case ModuleParamType.EQ_Toggle:
                pArray = BuildToolTip("EQ On/Off", Bool2Text(EQin).ToString(), "");
                break;
        }
        return pArray;
    }
}

// Helper/data strucutre for EQ4 Alt processing
class cFilter
{
    /// <summary>
    /// Target of the UpdateFrequency, UpdateDamp and UpdateMF copies.
    /// </summary>
    public filterValues mf;
}
