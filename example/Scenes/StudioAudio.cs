// The studio's audio system: the console's nodes (channels, masters, buses, stereo returns,
// dynamics), the outboard devices and the 24 sources. IOnode keys are "name channelID".
using IOspace2;
using Rallenix;
using UnityEngine;

public static partial class Scenes
{
    static void BuildStudioAudio()
    {
        var system = Obj("AudioSystem-1");
        var console = Obj("Console", system);
        var channels = Obj("Channels", console);   // Console child 0
        var masters = Obj("Masters", console);     // Console child 1

        // Masters and buses wake before the channels: FaderPanBus.Awake looks up "BusMaster-N N".
        var bus = Obj("Bus MST Parent", masters);
        for (int i = 1; i <= 8; i++) Node<GroupAudioClass>("BusMaster-" + i, bus, i);
        var aux = Obj("Aux MST Parent", masters);
        for (int i = 1; i <= 4; i++) Node<GroupAudioClass>("AuxMaster-" + i, aux, i);
        var cue = Obj("Cue MST Parent", masters);
        for (int i = 1; i <= 2; i++) Node<GroupAudioClass>("CueMaster-" + i, cue, i);
        var monitor = Obj("Monitor Parent", masters);
        Node<GroupAudioClass>("MixBus", monitor, 0);
        Node<GroupAudioClass>("RecBus", monitor, 0);
        Node<GroupAudioClass>("SoloBus", masters, 0);
        var returns = Obj("StRtn Parent", masters);
        for (int i = 1; i <= 4; i++) Node<StereoReturn>("StRtn-" + i, returns, i);
        var dynamics = Obj("CompGate Parent", masters);
        // No control switches the gate, so the scene holds it on: it works whenever dynamics are in.
        for (int i = 1; i <= 2; i++) Node<CompGate>("CompGate-" + i, dynamics, i).GateOn = true;

        // Each channel: 0 InputGain, 1 4bandEQ, 2 InsSnd, 3 InsRtn, 4 TrackVolume (FaderPanBus.Start
        // routes InputGain -> 4bandEQ -> TrackVolume a second after it starts).
        for (int c = 1; c <= 12; c++)
        {
            var channel = Obj("Channel-" + c, channels, new Vector3(0.06f * (c - 1), 0, 0));
            Node<Fader>("InputGain", channel, c);
            Node<EQ4band>("4bandEQ", channel, c);
            Node<IOnode>("InsSnd", channel, c);
            Node<IOnode>("InsRtn", channel, c);
            Node<FaderPanBus>("TrackVolume", channel, c);
        }

        var devices = Obj("Devices Parent", system);
        foreach (var name in new[] { "LA2A_1", "LA2A_2", "LA3A_1", "LA3A_2", "TubeTech_1", "TubeTech_2" })
        {
            var compressor = Node<Compressor>("Device " + name, devices, 0);
            compressor.gameObject.AddComponent<VUmeter3D>().VUneedle = Obj("Needle", compressor.gameObject);
        }
        for (int i = 1; i <= 2; i++)
        {
            var delay = Node<AudioDelay>("Device SDelay-" + i, devices, 0);
            Probes<AudioEchoFilter>(delay.gameObject, out delay.revIn, out delay.revOut);
        }
        for (int i = 1; i <= 2; i++)
        {
            var reverb = Node<Reverb2>("Device Reverb_" + i, devices, 0);
            Probes<AudioReverbFilter>(reverb.gameObject, out reverb.revIn, out reverb.revOut, i == 1 ? typeof(Freeverb) : typeof(SimpleVerb));
        }
        var chorus = Node<Chorus>("Device Lmod-1", devices, 0);
        Probes<AudioChorusFilter>(chorus.gameObject, out chorus.revIn, out chorus.revOut);

        // Patchbay row 0.
        for (int s = 1; s <= 24; s++) Node<IOnode>("AudioSource-" + s, null, 0, new Vector3(0.02f * s, 0, -1));
    }

    /// <summary>An audio node with its channel and module type (the controls' CheckType compares it).</summary>
    static T Node<T>(string name, GameObject parent, int channelID, Vector3 position = default) where T : IOnode
    {
        var node = Add<T>(name, parent, position);
        node.channelID = channelID;
        if (System.Enum.TryParse(typeof(T).Name == "EQ4band" ? "EQ" : typeof(T).Name, out IOnodeModuleType type))
            node.ModuleType = type;
        return node;
    }

    /// <summary>An effect's engine side: one playing source whose block passes the input probe, the
    /// engine filter, then the output probe; dsp (the reverbs' own script, StudioOutboard.cs) sits before the filter.</summary>
    static void Probes<TFilter>(GameObject device, out IO_Probe input, out IO_Probe output, System.Type dsp = null) where TFilter : Behaviour
    {
        var probe = Obj("Probe", device);
        probe.AddComponent<AudioSource>().Play();
        input = probe.AddComponent<IO_Probe>();
        input.isInput = true;
        if (dsp != null) probe.AddComponent(dsp);
        probe.AddComponent<TFilter>();
        output = probe.AddComponent<IO_Probe>();
    }
}
