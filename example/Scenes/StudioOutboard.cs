// The studio's outboard gear and standalone audio scripts: the devices' front panels (knobs and a
// power button wired to each node in Devices Parent, with a level LED), the studio light that
// follows the monitors, the mic, the tape machine, the sample player, the cables' GPU lines, the
// SoX converter and the native-code check. The reverbs' own DSP (Freeverb, SimpleVerb) sits on
// their probes (StudioAudio.cs).
using System;
using IOspace2;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildStudioOutboard()
    {
        // Front panels. Names follow the old bridge's ("LA2AParam1_Gain", "ReverbParam2_DryWet").
        var devices = GameObject.Find("Devices Parent").transform;
        var rack = Obj("Outboard Rack", null, new Vector3(-1.5f, 0.8f, 1f));
        var leds = Ui("Outboard LEDs", GameObject.Find("Main Canvas"));
        for (int d = 0; d < devices.childCount; d++)
        {
            var node = devices.GetChild(d).GetComponent<IOnode>();
            string unit = node.name.Substring(7);                          // "LA2A_1", "SDelay-2"
            string kind = unit.Substring(0, unit.Length - 2), p = kind.Replace("TubeTech", "TubeTek") + "Param" + unit[^1] + "_";
            var panel = Obj(unit + " Panel", rack, new Vector3(0, -0.08f * d, 0));
            string[] knobs = kind switch
            {
                "LA2A" or "LA3A" => new[] { "Gain", "PeakReduction" },
                "TubeTech" => new[] { "Gain", "Threshold", "Attack", "Release" },
                "Reverb" => new[] { "Size", "Decay", "DryWet" },
                "SDelay" => new[] { "Delay", "Decay", "DryWet" },
                _ => new[] { "Delay", "Rate", "Depth", "DryWet" },
            };
            for (int k = 0; k < knobs.Length; k++)
                Control<KnobInputController>(p + knobs[k], panel, new Vector3(0.05f * k, 0, 0), node, Enum.Parse<ModuleParamType>(
                    knobs[k] switch { "Gain" => "Input_Gain", "PeakReduction" => "Threshold", "DryWet" => "WetDry", _ => knobs[k] }));
            Control<ButtonInputController>(p + "Power", panel, new Vector3(0.05f * knobs.Length, 0, 0), node, ModuleParamType.PowerOnOff);
            var led = Add<MeterLED>(unit + " LED", leds);
            led.meter = led.gameObject.AddComponent<Image>();
            led.node = node;
        }
        // The effects' knobs start at 12 o'clock (50 of 100): half wet.
        foreach (var fx in devices.GetComponentsInChildren<Reverb2>()) fx.DryWet = 0.5f;
        foreach (var fx in devices.GetComponentsInChildren<Chorus>()) fx.DryWet = 0.5f;
        foreach (var fx in devices.GetComponentsInChildren<AudioDelay>()) fx.DryWet = 0.5f;
        // Reverb_2's SimpleVerb: a 20 ms repeat at half level.
        var verb = devices.Find("Device Reverb_2").GetComponentInChildren<SimpleVerb>();
        verb.delayMilliseconds = 20;
        verb.isOn = true;

        // The studio light pulses with what the monitors play (the player's source).
        var light = Add<Light>("Studio Light", null, new Vector3(0, 2.5f, 0));
        var rms = GameObject.Find("AudioManager").AddComponent<LightRms>();
        rms.light = light.gameObject;
        rms.scaleLight = 20;

        // The mic (child 0: the lesson's highlight). Its source stands for what it picks up (there is
        // no microphone here): a voice-band tone over mains hum, which its low cut removes.
        var mic = GameObject.Find("Mic #1");
        var capture = AudioClip.Create("Mic #1 Input", 48000, 1, 48000, false);
        var samples = new float[48000];
        for (int i = 0; i < samples.Length; i++)
            samples[i] = 0.2f * Mathf.Sin(2 * Mathf.PI * 50 * i / 48000f) + 0.1f * Mathf.Sin(2 * Mathf.PI * 1000 * i / 48000f);
        capture.SetData(samples, 0);
        var micSource = mic.AddComponent<AudioSource>();
        micSource.clip = capture;
        micSource.loop = true;
        micSource.enabled = false;
        mic.AddComponent<MicInput>();
        var lowCut = mic.AddComponent<Filter>();
        lowCut.isLowPass = false;
        lowCut._cuttoff = 100;
        lowCut.Q = 0.707f;
        lowCut.oldEQ = true;

        // The tape machine's reels, on the studio's root (its name makes TapeMachine the studio's).
        var studio = GameObject.Find("Full_Studio");
        var tape = Obj("Tape Machine", studio, new Vector3(2, 1, 1));
        var reels = studio.AddComponent<TapeMachine>();
        reels.wheel1 = Obj("Tape Reel L", tape, new Vector3(-0.2f, 0.3f, 0)).transform;
        reels.wheel2 = Obj("Tape Reel R", tape, new Vector3(0.2f, 0.3f, 0)).transform;
        reels.playWheelSpeed = 180;

        // The sample player: its button opens a file and its source plays it.
        var sampler = Ui("Sample Player", GameObject.Find("Main Canvas"));
        var open = sampler.AddComponent<CanvasSampleOpenFileText>();
        open.Title = "Open Sample";
        open.Extension = "wav";
        open.output = UiText("Label", sampler, "Open Sample");
        sampler.AddComponent<AudioSource>().Play();

        // Every patch cable also draws as a GPU line.
        var cable = GameObject.Find("Patchbay_CamTrigger").GetComponent<Patchbay_Logic>().PatchCable.AddComponent<gpuLine>();
        cable.width = 2;
        cable.colormult = Color.white;

        Add<ShellCmd>("ShellCmd");
        Add<CallNativeCode>("CallNativeCode");
    }
}
