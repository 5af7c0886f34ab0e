// The routing rules the audio jobs rest on: a node passes on only on its last expected call, a
// group bus offers its buffer to the output only when toOutput is set, the outboard compressor
// reduces a loud signal and not a quiet one, and the input gain gives its shown gain once.
using System;
using System.Linq;
using EngineHost;
using IOspace2;
using Rallenix;
using UnityEngine;
using Xunit;

public class AudioNodeTests
{
    /// <summary>Nodes on fresh objects, registered under their keys as DynAudioManager lists them.</summary>
    static T[] Nodes<T>(params string[] names) where T : IOnode
    {
        Host.Reset();
        IOnodeData.IOnodeDict.Clear();
        var nodes = names.Select(n => new GameObject(n).AddComponent<T>()).ToArray();
        IOnodeData.IOnameArray = new[] { "None" }.Concat(nodes.Select(IOnodeData.ContainsChannelName)).ToArray();
        foreach (var n in nodes) IOnodeData.IOnodeDict[IOnodeData.ContainsChannelName(n)] = n;
        return nodes;
    }

    static void Fill(IOnode node, float value) { for (int i = 0; i < node.bufferStream.Length; i++) node.bufferStream[i] = value; }

    [Fact]
    public void ANodePassesOnOnlyOnItsLastExpectedCall()
    {
        var n = Nodes<IOnode>("A", "B", "Dest", "Sink");
        n[0].index = n[1].index = 3;    // A and B route into Dest
        n[2].index = 4;                 // Dest routes into Sink
        n[0].incomingSignalCount = n[1].incomingSignalCount = 1;   // sources, as DynAudioManager sets them
        Host.Frame();                   // Update resolves the routes and counts
        Fill(n[0], 0.1f);
        Fill(n[1], 0.2f);

        n[0].ProcessBuffer();
        Assert.Equal(0f, n[3].bufferStream[0]);
        n[1].ProcessBuffer();
        Assert.Equal(0.3f, n[3].bufferStream[0], 5);

        n[0].index = 0;                 // A unpatched: Dest now waits for B alone
        Host.Frame();
        n[2].ClearBufferArray();
        n[3].ClearBufferArray();
        n[1].ProcessBuffer();
        Assert.Equal(0.2f, n[3].bufferStream[0], 5);
    }

    [Fact]
    public void AGroupBusOffersItsBufferToTheOutputOnlyWhenToOutputIsSet()
    {
        var bus = Nodes<GroupAudioClass>("MixBus")[0];
        DeviceComponentArray.BufferStreams.Clear();
        bus.ProcessBuffer();
        Assert.Empty(DeviceComponentArray.BufferStreams);

        bus.ParamInput(bus.ModuleType, ModuleParamType.Mix_Toggle, 0, 1);
        bus.ProcessBuffer();
        Assert.Same(bus, DeviceComponentArray.BufferStreams["MixBus 0"]);
    }

    [Fact]
    public void TheCompressorReducesALoudSignalAndNotAQuietOne()
    {
        Nodes<IOnode>("Source");
        var source = IOnodeData.IOnodeDict["Source 0"];
        var comp = new GameObject("Device LA2A_1").AddComponent<Compressor>();
        IOnodeData.IOnameArray = new[] { "None", "Source 0", "Device LA2A_1 0" };
        IOnodeData.IOnodeDict["Device LA2A_1 0"] = comp;
        source.incomingSignalCount = 1;
        source.index = 2;
        comp.ModuleType = IOnodeModuleType.Compressor;
        comp.ParamInput(IOnodeModuleType.Compressor, ModuleParamType.PowerOnOff, 0, 1);
        comp.ParamInput(IOnodeModuleType.Compressor, ModuleParamType.Threshold, 0, 50);
        Host.Frame();

        float Through(float level)
        {
            comp.ClearBufferArray();
            Fill(source, level);
            source.ProcessBuffer();
            return comp.bufferStream[2046];
        }
        Assert.Equal(0.1f, Through(0.1f), 5);
        Assert.Equal(0f, comp.MAX_gainReduction);
        Assert.InRange(Through(0.9f), 0.3f, 0.7f);
        Assert.True(comp.MAX_gainReduction > 0.2f);

        comp.ParamInput(IOnodeModuleType.Compressor, ModuleParamType.PowerOnOff, 0, 0);
        Assert.Equal(0.9f, Through(0.9f), 5);
    }

    [Fact]
    public void TheInputGainGivesItsShownGainOnce()
    {
        var fader = Nodes<Fader>("InputGain")[0];
        fader.ParamInput(fader.ModuleType, ModuleParamType.Input_Gain, 0, 70);   // +6 dB
        float shownDb = float.Parse(fader.GetParamValue(ModuleParamType.Input_Gain, 0)[1], System.Globalization.CultureInfo.InvariantCulture);
        Fill(fader, 0.1f);
        fader.ProcessBuffer();
        Assert.Equal(6f, shownDb, 2);
        Assert.Equal(0.1f * MathF.Pow(10, shownDb / 20), fader.bufferStream[0], 4);
        Assert.Equal(fader.bufferStream[0], fader.MAX_gain);
    }
}
