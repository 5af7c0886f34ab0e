// The console driven with the mouse as a user drives it (point, press, move, release), heard in the
// output with test tones playing through channel 1: controls, input gain, EQ, channel, stereo
// returns, dynamics, monitoring and master; then the rules these rest on.
using System;
using System.Linq;
using EngineHost;
using HighlightPlus;
using IOspace2;
using Rallenix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestStudio;

public class ConsoleTests
{
    /// <summary>
    /// Each call returns a sample generator for frame index i at 48000 frames a second; at 6000 Hz,
    /// for example, one period is 8 frames, and the peak is amp.
    /// </summary>
    static Func<int, float> Sine(double hz, float amp) => i => amp * (float)Math.Sin(2 * Math.PI * hz * i / 48000);

    /// <summary>Loads tone k into slot k (5 s, as long as the blank tracks), turns the master volume
    /// up, switches channels 1.. to Mix, monitors Mix and plays.</summary>
    static void Playing(params Func<int, float>[] tones)
    {
        string dir = Load();
        // Each tone becomes a 240000-frame wav, 5 s at Sine's 48 kHz, and the paths go to Answer
        // in tone order, so the k-th LoadFile below receives tone k.
        Answer(tones.Select((t, k) => Wav(dir + "/t" + k + ".wav", 240000, t)).ToArray());
        for (int k = 0; k < tones.Length; k++) Run("call AudioFileDisplay AudioFileDisplay.LoadFile " + k, "frames 15");
        Knob("MSTparam_MasterVolume", 1000);
        // Strips are numbered from 1 and tones from 0, so tone k plays through channel k + 1; the
        // two-tone test relies on this when it solos channel 2 and hears the 0.05 tone.
        for (int k = 1; k <= tones.Length; k++) Click("chParam" + k + "_Mix_Button");
        Click("MonitorSelectParam_button_Mix");
        Run("key space");
        // Space starts playback and UntilPlaying holds the test until it runs, so callers can
        // measure at once.
        UntilPlaying();
    }

    /// <summary>Turns a knob and takes the pointer off it.</summary>
    static void Knob(string name, int dy) { Turn(name, dy); Run("point none"); }

    /// <summary>Drags a fader: the pointer held dz beside its handle for a few frames.</summary>
    static void Fader(string name, float dz) => Run("point " + name, "press", "point " + name + " 0 0 " + dz, "frames 2", "release", "point none");

    /// <summary>The output's RMS, left and right, over the next frames.</summary>
    static (float L, float R) Level(int frames = 4)
    {
        double l = 0, r = 0;
        for (int f = 0; f < frames; f++)
        {
            // Each Host.Frame renders one more block and LastOutput is read after it, so every
            // frame counted is a fresh block.
            Host.Frame();
            // LastOutput interleaves the sides, so 2048 samples hold 1024 frames: even indexes go
            // to l, odd ones to r.
            for (int i = 0; i < 2048; i += 2) { l += Host.LastOutput[i] * Host.LastOutput[i]; r += Host.LastOutput[i + 1] * Host.LastOutput[i + 1]; }
        }
        // The mean is over frames × 1024 samples per side; a 0.1 sine at unity gain gives
        // sqrt(0.005) ≈ 0.0707, the Rms constant.
        return ((float)Math.Sqrt(l / (frames * 1024)), (float)Math.Sqrt(r / (frames * 1024)));
    }

    /// <summary>
    /// The explicit cast throws InvalidCastException if the node under that key is another IOnode
    /// type.
    /// </summary>
    static T Node<T>(string key) where T : IOnode => (T)IOnodeData.IOnodeDict[key];
    /// <summary>
    /// The routing tests read this name as where the node's signal goes, such as "InsSnd 1" for the
    /// EQ once the insert is in.
    /// </summary>
    static string Route(string key) => IOnodeData.IOnameArray[IOnodeData.IOnodeDict[key].index];
    /// <summary>
    /// Only even entries, one side over 1024 frames, are scanned; a 0.1 sine at unity gain peaks at
    /// about 0.1.
    /// </summary>
    static float Peak(string key) => Enumerable.Range(0, 1024).Max(f => Math.Abs(IOnodeData.IOnodeDict[key].bufferStream[2 * f]));
    static string Panel => GameObject.Find("Param Panel").transform.GetChild(2).GetComponent<Text>().text;
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Decibels to an amplitude factor: Db(15) ≈ 5.62 and Db(-10.45) ≈ 0.300.
    /// </summary>
    static float Db(float db) => MathF.Pow(10, db / 20);
    const float Rms = 0.0707107f;   // a 0.1 sine

    /// <summary>A level within 1% (the RMS is taken over whole blocks, not whole periods).</summary>
    static void Heard(float expected, float actual) => Assert.InRange(actual, expected * 0.99f - 1e-5f, expected * 1.01f + 1e-5f);

    // ---- the jobs ----

    [Fact]
    public void PointingShowsAControlAndMovingTheMouseTurnsItForTheNode()
    {
        Load();
        Run("point chParam1_Pan");
        Assert.True(Get<HighlightEffect>("chParam1_Pan").highlighted);
        Assert.Equal("Pan", Get<Tooltip>("Tooltip").tooltipName.text);
        // Pointing alone highlights the knob, names it and shows its value, before any press.
        Assert.Equal("0.00 L/R", Panel);
        Run("mouse 0 0", "press");                  // pressing sends where it stands: centre
        Assert.Equal(0f, Node<FaderPanBus>("TrackVolume 1").PanAmount);
        Run("mouse 0 50");                          // 5 steps of 6 degrees
        Assert.Equal(30f, Get<KnobInputController>("chParam1_Pan").mKnobRotation);
        // One turn shows three ways: 30 degrees on the knob, 60 in the manager's ParamDict and 0.2
        // as the node's PanAmount.
        Assert.Equal(60f, Get<ParamManager>("Param_Manager").ParamDict["chParam1_Pan"]);
        Assert.Equal(0.2f, Node<FaderPanBus>("TrackVolume 1").PanAmount, 3);
        Run("release");
        Assert.Equal("0.20 L/R", Panel);

        // Cut both engages the button and mutes the channel's TrackVolume node.
        Click("chParam1_Cut_Button");
        Assert.True(Get<ButtonInputController>("chParam1_Cut_Button").engaged);
        Assert.True(Node<FaderPanBus>("TrackVolume 1").Mute);
        // Pre is a switch: it sets TbusMode to 1 and the panel reads "On " with its trailing
        // space.
        Click("chParam1_tBus_Pre");
        Assert.True(Get<SwitchInputController>("chParam1_tBus_Pre").engaged);
        Assert.Equal(1, Node<FaderPanBus>("TrackVolume 1").TbusMode);
        Assert.Equal("On ", Panel);
    }

    [Fact]
    public void TheMicKnobSetsTheInputGainOnceAndTheMeterShowsThePeak()
    {
        Playing(Sine(440, 0.1f));
        Heard(Rms, Level().L);
        Knob("chParam1_Mic", 1000);
        // Pointing again after Knob's point none brings the panel back to the mic value.
        Run("point chParam1_Mic");
        Assert.Equal("15.00 dB", Panel);
        var (l, r) = Level();
        // The knob's top, +15 dB, multiplies the level by about 5.62, to about 0.398.
        Heard(Rms * Db(15), l);
        Assert.Equal(l, r);
        // The meter fill is the peak 0.1 × 5.62 times 0.95, about 0.534, to two places.
        Assert.Equal(0.1f * Db(15) * 0.95f, DeviceComponentArray.meterDict["Ch-1"].fillAmount, 2);
    }

    [Fact]
    public void TheHfBandCutsAndBoostsAHighToneAndEqOutLeavesItUntouched()
    {
        Playing(Sine(6000, 0.1f));
        // The HF gain goes to its floor while the EQ is still out, so the first level shows the
        // cut does nothing yet.
        Knob("chParam1_HF_Gain", -1000);
        Heard(Rms, Level().L);                          // EQ out
        Click("chParam1_EqIN_Button");
        float cut = Level().L;
        // 2000 from the floor reaches the top: a boost of 1.6 to 2.1 times on the 6 kHz tone,
        // while the cut took it below a quarter.
        Knob("chParam1_HF_Gain", 2000);
        float boost = Level().L;
        // A second click takes the EQ out, and the boost goes with it.
        Click("chParam1_EqIN_Button");
        Heard(Rms, Level().L);
        Assert.InRange(cut, 0, Rms / 4);
        Assert.InRange(boost, Rms * 1.6f, Rms * 2.1f);
    }

    [Fact]
    public void DraggingChannel1sFaderShowsItsNewValueAndIsHeard()
    {
        Playing(Sine(440, 0.1f));
        Fader("chParam1_chFader", 0.01f);
        Run("point chParam1_chFader");
        Assert.Equal(67f, Get<SliderInputController>("chParam1_chFader").mSliderPosition);
        // Commands.Show returns "name member = value" for the object found.
        Assert.Equal("Value Text.text = -10.45 dB", Commands.Show(GameObject.Find("Value"), "Text.text"));
        var (l, r) = Level();
        // 0.0707 × 0.300 ≈ 0.0212 is heard, equal on both sides.
        Heard(Rms * Db(-10.45f), l);
        Assert.Equal(l, r);
    }

    [Fact]
    public void AStereoReturnPlaysWhatIsPatchedIntoItWithItsGainPanMonoAndBuses()
    {
        Playing(Sine(440, 0.1f));
        Click("chParam1_Mix_Button");                   // the channel itself off the Mix bus
        Click("chParam1_Aux1_Button");
        Knob("chParam1_FXAgain", 1000);                 // aux send +6 dB
        Run("call Patchbay_CamTrigger Patchbay_Logic.PatchpointConnect Patchpoint-141 Patchpoint-161");   // AuxMaster-1 -> StRtn-1 L
        // Until the return is on Mix, the patched aux is not heard.
        Assert.Equal(0f, Level().L);
        Click("stRtn1Param_Mix_button");
        var (l, r) = Level();
        // Patched into L only: the +6 dB send gives about 2 × Rms on the left and silence on the
        // right.
        Heard(2 * Rms, l);
        Assert.Equal(0f, r);
        Knob("stRtn1Param_Level", -100);                // 28 of 100
        Heard(2 * Rms * 0.28f, Level().L);
        // Mono halves the left and puts it on both sides: 2 × Rms × 0.28 / 2 = Rms × 0.28 each.
        Click("stRtn1Param_Mono_button");
        (l, r) = Level();
        Heard(Rms * 0.28f, l);
        Assert.Equal(l, r, 5);
        Knob("stRtn1Param_Pan", 1000);                  // hard right
        (l, r) = Level();
        Assert.Equal(0f, l);
        Heard(Rms * 0.28f, r);

        // Monitoring Rec hears nothing of the return until the return's own Rec button is on; Cue
        // A below works the same way with its studio gain at the top.
        Click("MonitorSelectParam_button_Rec");
        Assert.Equal(0f, Level().R);
        Click("stRtn1Param_Rec_button");
        Heard(Rms * 0.28f, Level().R);
        Click("MonitorSelectParam_button_CueA");
        Click("stRtn1Param_CueA_button");
        Knob("stRtn1Param_StudioGain", 1000);          // cue gain 1
        Heard(Rms * 0.28f, Level().R);
    }

    [Fact]
    public void TheDynamicsCompressAndGateTheChannelThatSelectsThemAsTheirKnobsSet()
    {
        // At 0.8 the tone is 8 × Rms, about 0.566, before the dynamics.
        Playing(Sine(440, 0.8f));
        Click("chParam1_Dyn1_Button");
        Click("compGate1Param_CompOn_button");
        Knob("compGate1Param_comp_Attack", 1000);       // 1 s
        // The wait also lets the route change from Dyn1, which comes a second later, settle before
        // Route is checked.
        Run("wait 1");
        Heard(8 * Rms, Level().L);                      // dynamics not in
        Run("point compGate1Param_DynIn_button", "press", "release");
        Assert.Equal("CompGate-1 1", Route("InputGain 1"));
        // One frame after DynIn, with a 1 s attack, the level is still at least 95% of 8 × Rms;
        // three seconds later it has settled at 60 to 85%.
        float early = Level(1).L;
        Run("wait 3");
        float late = Level().L;
        Assert.InRange(early, 8 * Rms * 0.95f, 8 * Rms);    // the envelope still rising
        Assert.InRange(late, 8 * Rms * 0.6f, 8 * Rms * 0.85f);   // reduced, still heard
        Assert.InRange(DeviceComponentArray.meterDict["CompGate1-L"].fillAmount, 0.1f, 0.3f);
        Assert.Equal(0.95f, DeviceComponentArray.meterDict["CompGate1-R"].fillAmount, 3);   // gate open
        // With the ratio at -100 the level becomes 0.28 times the settled one.
        Knob("compGate1Param_comp_Ratio", -100);        // compressed gain 0.28
        Heard(late * 0.28f, Level().L);
        // The threshold at the top lies above the tone's 0.8 peak, so the gate closes: under 1e-3
        // is heard and the R meter falls near 0.
        Knob("compGate1Param_gate_Threshold", 1000);    // the gate closes below 1
        Assert.InRange(Level().L, 0, 1e-3f);
        Assert.InRange(DeviceComponentArray.meterDict["CompGate1-R"].fillAmount, 0, 0.01f);
    }

    [Fact]
    public void TheMonitorSelectChoosesTheBusHeardAndTheMasterVolumeScalesIt()
    {
        Playing(Sine(440, 0.1f));
        Heard(Rms, Level().L);
        // Rec replaces Mix: the Mix button disengages and only RecBus goes to the output.
        Click("MonitorSelectParam_button_Rec");
        Assert.False(Get<ButtonInputController>("MonitorSelectParam_button_Mix").engaged);
        Assert.False(IOnodeData.MixBus.toOutput);
        Assert.True(IOnodeData.RecBus.toOutput);
        Assert.Equal(0f, Level().L);                    // channel 1 is not on Rec
        Click("chParam1_Rec_Button");
        Heard(Rms, Level().L);
        Knob("MSTparam_MasterVolume", -100);            // 137 -> 77 degrees
        // The level follows rotation counted from the bottom at -137: (77 + 137) / (137 + 137) =
        // 214 / 274 ≈ 0.78.
        Heard(Rms * 214 / 274, Level().L);
    }

    // ---- the rules they rest on ----

    [Fact]
    public void KnobsAndFadersStopAtTheirEndsAndButtonsAndSwitchesToggleOnEachClick()
    {
        Load();
        var knob = Get<KnobInputController>("chParam2_Pan");
        // 3000 overshoots: the knob stops at 137 degrees, value 100, and at -137 the pan reaches
        // -1.
        Knob("chParam2_Pan", 3000);
        Assert.Equal(137f, knob.mKnobRotation);
        Assert.Equal(100f, knob.GetValue());
        Knob("chParam2_Pan", -3000);
        Assert.Equal(-137f, knob.mKnobRotation);
        Assert.Equal(-1f, Node<FaderPanBus>("TrackVolume 2").PanAmount);

        var fader = Get<SliderInputController>("chParam2_chFader");
        // -0.05 pushes the fader to the top, 100; 0.5 takes it to the bottom, 0, where the gain
        // reads -98 dB.
        Fader("chParam2_chFader", -0.05f);
        Assert.Equal(100f, fader.mSliderPosition);
        Fader("chParam2_chFader", 0.5f);
        Assert.Equal(0f, fader.mSliderPosition);
        Assert.Equal(-98f, AudioUtilities.AtoDb(Node<FaderPanBus>("TrackVolume 2").Gain), 3);

        var mix = Get<ButtonInputController>("chParam2_Mix_Button");
        var pan = Get<SwitchInputController>("chParam2_tBus_Pan");
        // Each click toggles, so two clicks leave the button, the switch, MixOn and panOn off
        // again.
        Click("chParam2_Mix_Button");
        Click("chParam2_tBus_Pan");
        Assert.True(mix.engaged && pan.engaged && Node<FaderPanBus>("TrackVolume 2").MixOn);
        Click("chParam2_Mix_Button");
        Click("chParam2_tBus_Pan");
        Assert.False(mix.engaged || pan.engaged || Node<FaderPanBus>("TrackVolume 2").MixOn);
        Assert.Equal(0, Node<FaderPanBus>("TrackVolume 2").panOn);
    }

    [Fact]
    public void EachStripIsWiredToItsOwnChannelByNameAndPosition()
    {
        Load();
        void Wired(string control, string node, ModuleParamType type, int sub)
        {
            // Checks that the control's IOmodule is the very node under that key, that the two
            // agree on ModuleType, and the parameter type and sub-ID.
            var c = Get<IInputController>("chParam3_" + control);
            Assert.Same(IOnodeData.IOnodeDict[node], c.IOmodule);
            Assert.Equal(c.IOmodule.ModuleType, c.ModuleType);
            Assert.Equal((type, sub), (c.ParamType, c.mSubID));
        }
        Wired("Mic", "InputGain 3", ModuleParamType.Input_Gain, 0);
        // On the 4bandEQ node sub-ID 0 is the HF band and 1 the LF band; Aux 2 and FXBgain share
        // sub-ID 1 on TrackVolume.
        Wired("HF_Freq", "4bandEQ 3", ModuleParamType.EQ_Freq, 0);
        Wired("HF_Gain", "4bandEQ 3", ModuleParamType.EQ_Gain, 0);
        Wired("LF_Freq", "4bandEQ 3", ModuleParamType.EQ_Freq, 1);
        Wired("LF_Gain", "4bandEQ 3", ModuleParamType.EQ_Gain, 1);
        Wired("EqIN_Button", "4bandEQ 3", ModuleParamType.EQ_Toggle, 0);
        Wired("Aux2_Button", "TrackVolume 3", ModuleParamType.Aux_Toggle, 1);
        Wired("FXBgain", "TrackVolume 3", ModuleParamType.Aux_Gain, 1);
        Wired("chFader", "TrackVolume 3", ModuleParamType.Ch_Gain, 0);
        Wired("Solo_Button", "TrackVolume 3", ModuleParamType.Solo_Toogle, 0);
    }

    [Fact]
    public void TheLfBandCutsALowToneAndTheFrequencyKnobsMoveTheBands()
    {
        Playing(Sine(100, 0.1f));
        Click("chParam1_EqIN_Button");
        Knob("chParam1_HF_Gain", -1000);
        // The HF cut at its floor leaves the 100 Hz tone at 0.75 to 1.3 of its level.
        Assert.InRange(Level().L, Rms * 0.75f, Rms * 1.3f);   // the HF band leaves a low tone
        Knob("chParam1_HF_Gain", 1000);
        Knob("chParam1_LF_Gain", -1000);
        float cut = Level().L;
        Knob("chParam1_LF_Freq", -1000);                // 440 -> 50 Hz: the band leaves 100 Hz
        Assert.InRange(cut, 0, Rms / 4);
        Assert.InRange(Level().L, Rms / 2, Rms);

        // Playing loads everything again, so EqIN is clicked in anew for the 1 kHz tone.
        Playing(Sine(1000, 0.1f));
        Click("chParam1_EqIN_Button");
        Knob("chParam1_HF_Gain", -1000);
        cut = Level().L;
        Knob("chParam1_HF_Freq", 1000);                 // 440 -> 12000 Hz: the band leaves 1 kHz
        Assert.InRange(cut, 0, Rms / 4);
        Assert.InRange(Level().L, Rms * 0.75f, Rms * 1.3f);
    }

    [Fact]
    public void MuteSilencesPanPlacesAndSoloLeavesOnlyTheSoloedChannels()
    {
        Playing(Sine(440, 0.1f), Sine(440, 0.05f));
        // Both tones share frequency and phase, so 0.1 and 0.05 add to 1.5 × Rms.
        Heard(1.5f * Rms, Level().L);
        // Soloing channel 2 leaves only its 0.05 tone, on both sides; soloing channel 1 too brings
        // both back.
        Click("chParam2_Solo_Button");
        var (l, r) = Level();
        Heard(0.5f * Rms, l);
        Heard(0.5f * Rms, r);
        Click("chParam1_Solo_Button");
        Heard(1.5f * Rms, Level().L);
        Click("chParam1_Solo_Button");
        Click("chParam2_Solo_Button");
        // Unsoloing both returns soloCount to 0 and takes SoloBus off the output.
        Assert.False(DynAudioManager.Instance.soloCount > 0 || IOnodeData.SoloBus.toOutput);
        Heard(1.5f * Rms, Level().L);
        Click("chParam1_Cut_Button");
        Heard(0.5f * Rms, Level().L);
        // Hard left keeps channel 2's full 0.5 × Rms on the left and nothing on the right.
        Knob("chParam2_Pan", -1000);
        (l, r) = Level();
        Heard(0.5f * Rms, l);
        Assert.Equal(0f, r);
    }

    [Fact]
    public void AuxAndCueSendsTakeTheChannelBeforeItsFaderAtTheirOwnGain()
    {
        Playing(Sine(440, 0.1f));
        // With the fader at the bottom less than 1e-5 is heard, yet the sends below still carry
        // the tone.
        Fader("chParam1_chFader", 0.5f);
        Assert.InRange(Level().L, 0, 1e-5f);
        Click("chParam1_Aux1_Button");
        Click("chParam1_Aux2_Button");
        Knob("chParam1_FXAgain", 1000);                 // +6 dB
        Knob("chParam1_FXBgain", 50);                   // 10 of 100: 0.2
        // Peaks: +6 dB on 0.1 gives 0.2 on aux 1, 0.2 times 0.1 gives 0.02 on aux 2, and aux 3
        // gets nothing.
        Assert.Equal(0.2f, Peak("AuxMaster-1 1"), 3);
        Assert.Equal(0.02f, Peak("AuxMaster-2 2"), 3);
        Assert.Equal(0f, Peak("AuxMaster-3 3"));

        Click("chParam1_CueB_Button");
        Knob("chParam1_CueGain", 1000);
        // CueGain at the top doubles the send; CueMaster-1 stays silent until CueA is on.
        Assert.Equal(0.2f, Peak("CueMaster-2 2"), 3);
        Assert.Equal(0f, Peak("CueMaster-1 1"));
        Click("chParam1_CueA_Button");
        Click("MonitorSelectParam_button_CueA");
        Heard(2 * Rms, Level().R);
    }

    [Fact]
    public void TrackBusSendsFollowThePreFaderAndPanSwitches()
    {
        Playing(Sine(440, 0.1f));
        Fader("chParam1_chFader", 0.01f);               // -10.45 dB
        // 0.1 × 0.300 ≈ 0.030, the peak expected after the fader.
        float faded = 0.1f * Db(-10.45f);
        Click("chParam1_tBus_1");
        Click("chParam1_tBus_2");
        Assert.Equal(faded, Peak("BusMaster-1 1"), 3);
        Assert.Equal(faded, Peak("BusMaster-2 2"), 3);
        // Pre gives bus 1 the full 0.1; a second click puts it back after the fader.
        Click("chParam1_tBus_Pre");
        Assert.Equal(0.1f, Peak("BusMaster-1 1"), 3);
        Click("chParam1_tBus_Pre");
        Knob("chParam1_Pan", 1000);                     // hard right
        Click("chParam1_tBus_Pan");                     // odd buses take the right side
        // With the pan hard right and the pan switch on, bus 1 gets nothing and bus 2 the whole
        // faded peak.
        Assert.Equal(0f, Peak("BusMaster-1 1"));
        Assert.Equal(faded, Peak("BusMaster-2 2"), 3);
        var (l, r) = Level();
        Assert.Equal(0f, l);
        Heard(Rms * Db(-10.45f), r);                    // the fader fades the panned side too
    }

    [Fact]
    public void InsertAndDynamicsRerouteTheChannelASecondLater()
    {
        Playing(Sine(440, 0.1f));
        Click("chParam1_InsIN_Button");
        // Right after InsIN the old route stands; a second later the EQ feeds InsSnd and InsRtn
        // feeds TrackVolume.
        Assert.Equal("4bandEQ 1", Route("InputGain 1"));
        Run("wait 1");
        Assert.Equal(("InsSnd 1", "TrackVolume 1"), (Route("4bandEQ 1"), Route("InsRtn 1")));
        Assert.Equal(0f, Level().L);                    // nothing patched into the insert yet
        Run("call Patchbay_CamTrigger Patchbay_Logic.PatchpointConnect Patchpoint-49 Patchpoint-73");   // InsSnd 1 -> InsRtn 1
        Heard(Rms, Level().L);
        // InsPre moves the insert before the EQ: InputGain to InsSnd, InsRtn to the EQ, the EQ to
        // TrackVolume.
        Click("chParam1_InsPre_Button");
        Run("wait 1");
        Assert.Equal(("InsSnd 1", "4bandEQ 1", "TrackVolume 1"), (Route("InputGain 1"), Route("InsRtn 1"), Route("4bandEQ 1")));
        Heard(Rms, Level().L);

        // Dyn2 on channel 1 puts CompGate-2 2 between the input gain and the insert send.
        Click("chParam1_Dyn2_Button");
        Run("wait 1");
        Assert.Equal(("CompGate-2 2", "InsSnd 1"), (Route("InputGain 1"), Route("CompGate-2 2")));
        Heard(Rms, Level().L);                          // dynamics not in: passed untouched
        Click("chParam1_Dyn2_Button");
        // Dropping Dyn2 and the insert restores InputGain to the EQ, and CompGate-2 2 routes to
        // "None".
        Click("chParam1_InsIN_Button");
        Run("wait 1");
        Assert.Equal(("4bandEQ 1", "None"), (Route("InputGain 1"), Route("CompGate-2 2")));
        Heard(Rms, Level().L);
    }
}
