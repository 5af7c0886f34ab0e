using System;
using UnityEngine;

using Random = UnityEngine.Random;

using IOspace2;

#if UNITY_EDITOR
using UnityEditor;
#endif
public class AudioDelay : IOnode
{
    public IO_Probe revIn;
    public IO_Probe revOut;
    float[] revBufIn;
    float[] revBufOut;
    float[] copyData;
    AudioEchoFilter echoFilter;

    public float DryWet;
    public float delay;
    public float decay;

    void Awake()
    {
        copyData = new float[BUFSIZE];
        echoFilter = GetComponentInChildren<AudioEchoFilter>();
    }
    public override void Start()
    {
        base.Start();
        IOname = this.name + " " + channelID;
        IOnodeData.SendtoDataBases(this);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void ProcessBuffer()
    {
        if (isPowered)
        {
            if (ProcessCount == MaxProcessCount - 1)//only send buffer and process at last loop process
            {
                for (int c = 0; c < this.bufferStream.Length; c++) // applies wet/dry control
                {
                    revIn.buffer[c] = bufferStream[c];
                    copyData[c] = revOut.buffer[c];
                    copyData[c] *= DryWet;
                    bufferStream[c] *= ScaleRange(DryWet, 0, 1, 1, 0);
                    bufferStream[c] = bufferStream[c] + copyData[c];
                }
            }

            base.ProcessBuffer();
        }
    }

    public override void ParamInput(IOnodeModuleType modType, ModuleParamType paramType, int subID, float value)
    {
        if (!CheckType(modType)) return;
        base.ParamInput(modType, paramType, subID, value);

        switch (paramType)
        {
            case ModuleParamType.Decay:
                decay = ScaleRange(value, 0, 100.0f, 0, 1);
                echoFilter.decayRatio = decay;
                break;
            case ModuleParamType.Delay:
                delay = ScaleRange(value, 0, 100.0f, 10, 5000);
                echoFilter.delay = delay;
                break;
            case ModuleParamType.WetDry:
                DryWet = value / 100;
                break;
            case ModuleParamType.PowerOnOff:
                isPowered = Convert.ToBoolean(value);
                break;

        }
    }
    public override string[] GetParamValue(ModuleParamType paramType, int subID)
    {
        string[] _tmpMod = new string[3];
        switch (paramType)
        {
            case ModuleParamType.Delay:
                _tmpMod = BuildToolTip("Delay Time", delay.ToString(""), "ms");
                break;
            case ModuleParamType.Decay:
                _tmpMod = BuildToolTip("Decay Time", decay.ToString(""), "ms");
                break;
            case ModuleParamType.WetDry:
                _tmpMod = BuildToolTip("Dry / Wet", DryWet.ToString(""), "Wet %");
                break;
            case ModuleParamType.PowerOnOff:
                _tmpMod = BuildToolTip("Power", isPowered.ToString(), "");
                break;
        }
        return _tmpMod;
    }


}
