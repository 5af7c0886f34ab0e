/*
 * A stereo return channel in the IOspace2 node graph. Each block of interleaved left/right samples
 * is optionally folded to mono, panned and scaled by gain. It is then added into up to two cue
 * master groups and the mix and record buses, each processed right after it receives the block.
 * Awake registers the node, Start finds the cue masters by name, and ParamInput and GetParamValue
 * set the parameters and report them as tooltip text.
 */
using UnityEngine;

public class StereoReturn : IOspace2.IOnode
{

    public float cueGain = 0.0f;
    [SerializeField, Range(0, 2)]
    private float _width = 1f;
    [SerializeField, Range(-1, 1)]
    private float _panAmount = 0f;
    private float widthMod;
    private int mono;
    private int stereo;

    public bool MixOn = false;
    public bool RecOn = false;
    public bool[] cueOn = new bool[2];
    public float pan;
    public float gain = 1;
    public bool monoOn = false;
    public bool Lcut;
    public bool Rcut;
    

    // 0-2 = 0-100%
    public float Width
    {
        get
        {
            return _width;
        }
        set
        {
            _width = Mathf.Clamp(value, 0f, 2f);
        }
    }

    /// <summary>
    /// Slots 0 and 1 hold the groups whose names end in 1 and 2, matching cueOn's two entries.
    /// </summary>
    IOspace2.IOnode[] CueGroupMST;

    //-1 = 100% left, 1 = 100% right, 0 center
    public float PanAmount
    {
        get
        {
            return _panAmount;
        }
        set
        {
            _panAmount = Mathf.Clamp(value, -1f, 1f);          
        }
    }

    void Awake()
    {
        // ProcessBuffer's bus send compares ProcessCount with MaxProcessCount - 1, which this
        // makes 0.
        MaxProcessCount = 1;
        IOname = this.name + " " + this.channelID;
        IOspace2.IOnodeData.SendtoDataBases(this);
    }

    public override void Start()
    {
        IOspace2.GroupAudioClass[] allgroups = (IOspace2.GroupAudioClass[])GameObject.FindObjectsOfType(typeof(IOspace2.GroupAudioClass));
        CueGroupMST = new IOspace2.GroupAudioClass[2];
        // The last character of a "CueMaster-" name picks the slot, so "CueMaster-1" fills slot 0.
        // A suffix other than 1 or 2, or a non-digit, throws. With duplicate names the group
        // earliest in the found array wins, because the loop runs backwards.
        for (int i = allgroups.Length - 1; i >= 0; i--)
        {
            if (allgroups[i].name.Contains("CueMaster-"))
            {
                CueGroupMST[int.Parse(allgroups[i].name.Substring(allgroups[i].name.Length - 1)) - 1] = allgroups[i];

            }
        }
    }

    public override void Update()
    {
        widthMod = Width * 0.5f;
        base.Update();
    }

    public override void ProcessBuffer()
    {
      
        //Result mono wave
        if(monoOn==true)
        {
            // Averages each left/right pair into both channels.
            for(int i=0;i<bufferStream.Length;i+=2)
            {
                bufferStream[i] = (bufferStream[i] + bufferStream[i + 1]) * 0.5f;
                bufferStream[i + 1]= bufferStream[i];
            }
        }
        
        // Attenuates only one side, by 1 - |PanAmount|: pan 0.5 scales left by 0.5 and leaves
        // right alone. Mathf.Sign(0) is 1, so at centre the left branch runs with a factor of 1
        // and nothing changes.
        for (int i = 0; i < bufferStream.Length; i += 2)
        {
            if(Mathf.Sign(PanAmount)>0)
            {
                 bufferStream[i] = (1-Mathf.Abs(PanAmount)) * bufferStream[i];
            }

            else
            {
                bufferStream[i + 1] = (1- Mathf.Abs(PanAmount)) * bufferStream[i + 1];
            }
        }

        for(int i=0; i < bufferStream.Length; i+=2)
        {
            bufferStream[i] = bufferStream[i] * gain;
            bufferStream[i+1] = bufferStream[i + 1] * gain;
        }



        // Cue sends are taken after pan and gain and scaled by cueGain; slot i needs
        // CueGroupMST[i] to have been filled in Start.
        for (int i = 0; i < cueOn.Length; i++)
        {
            if (cueOn[i])
            {
                for (int j = 0; j < bufferStream.Length; j += 2)
                {
                    CueGroupMST[i].bufferStream[j] += bufferStream[j] * cueGain;
                    CueGroupMST[i].bufferStream[j+1] += bufferStream[j+1] * cueGain;
                }
                CueGroupMST[i].ProcessBuffer();

            }
        }

        //add into Mix bus.
        if(ProcessCount == MaxProcessCount-1)
        {
            // Each bus receives the whole block, so its buffer must be at least as long as
            // bufferStream; it is processed once after the add.
            if(MixOn||RecOn)
            {
                for (int j = 0; j < bufferStream.Length; j++)
                {
                    if(MixOn)
                        IOspace2.IOnodeData.MixBus.bufferStream[j] += bufferStream[j];
                    if(RecOn)
                        IOspace2.IOnodeData.RecBus.bufferStream[j] += bufferStream[j];
                }

                   if(RecOn)
                  IOspace2.IOnodeData.RecBus.ProcessBuffer();
                   if(MixOn)
                IOspace2.IOnodeData.MixBus.ProcessBuffer();
            }
        }

        base.ProcessBuffer();
    }

    /// <summary>
    /// Values arrive in 0..100. Gains become 0..1 linear, pan maps through ScaleRange to -1..1 (75
    /// gives 0.5), and toggles are true for any nonzero value. subID picks the cue slot. The base
    /// handler runs first, and module types that fail CheckType return early.
    /// </summary>
    public override void ParamInput(IOspace2.IOnodeModuleType modType, IOspace2.ModuleParamType paramType, int subID, float value)
    {
        if (!CheckType(modType))
            return;
        base.ParamInput(modType, paramType, subID, value);

        switch (paramType)
        {
            case IOspace2.ModuleParamType.Cue_Gain:
                cueGain = value / 100f;
                break;

            case IOspace2.ModuleParamType.Pan:
                PanAmount = AudioUtilities.ScaleRange(value, 0, 100, -1.0f, 1.0f);
                break;

            case IOspace2.ModuleParamType.Ch_Gain:
                gain = (value / 100f);
                break;

            case IOspace2.ModuleParamType.Cue_Toggle:
                cueOn[subID] = System.Convert.ToBoolean(value);
                break;

            case IOspace2.ModuleParamType.Rec_Toggle:
                RecOn = System.Convert.ToBoolean(value);

                break;
                  
            case IOspace2.ModuleParamType.Mix_Toggle:
                MixOn = System.Convert.ToBoolean(value);
               
                break;

               
            case IOspace2.ModuleParamType.Mono:
                monoOn= System.Convert.ToBoolean(value);


                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Gains are shown in decibels, e.g. 0.5 as "-6.02"; an unlisted parameter returns three null
    /// strings.
    /// </summary>
    public override string[] GetParamValue(IOspace2.ModuleParamType paramType, int subID)
    {
        string[] result = new string[3];


        switch (paramType)
        {
            case IOspace2.ModuleParamType.Cue_Gain:
                result = BuildToolTip("Cue Gain", AudioUtilities.AtoDb(cueGain).ToString("0.00"), "dB");
                break;

            case IOspace2.ModuleParamType.Pan:
                result = BuildToolTip("Pan", PanAmount.ToString(), "L/R");
                break;

            case IOspace2.ModuleParamType.Ch_Gain:
                result = BuildToolTip("Gain", AudioUtilities.AtoDb(gain).ToString("0.00"), "dB");
                break;

            case IOspace2.ModuleParamType.Cue_Toggle:
                result = BuildToolTip("Cue Bus", Bool2Text(cueOn[subID]));
                break;

            case IOspace2.ModuleParamType.Rec_Toggle:
                result = BuildToolTip("Rec Bus", Bool2Text(RecOn));
                break;

            case IOspace2.ModuleParamType.Mix_Toggle:
                result = BuildToolTip("Mix Bus", Bool2Text(MixOn));
               
                break;

            case IOspace2.ModuleParamType.Mono:
                result=BuildToolTip("Mono", Bool2Text(monoOn));
                break;
            default:
                break;
        }

        return result;
    }
}
