// The studio's player and audio files: AudioManager (DynAudioManager and the engine source whose
// filter callback plays the console), AudioFileDisplay, TimeDisplay and TabletMenuController.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Master Section and its MSTparam children are found by name, so the console must be built
    /// first; if a child is missing, Transform.Find returns null and reading its gameObject throws.
    /// </summary>
    static void BuildStudioTransport()
    {
        var canvas = GameObject.Find("Main Canvas");
        var master = GameObject.Find("Master Section");

        var manager = Obj("AudioManager");
        // Unity throws when the tag is not defined in the project's tag list.
        manager.tag = "AudioManager";
        var player = manager.AddComponent<DynAudioManager>();
        manager.AddComponent<AudioSource>();
        // Blank clips stand for the tracks the original scene carried.
        player.audioclips = new AudioClip[12];
        // The track names run from Track 1 to Track 12 because each label uses i + 1.
        for (int i = 0; i < 12; i++) player.audioclips[i] = BlankClip("Track " + (i + 1), 5);
        player.PlayTest = 12;
        player.masterVolKnob = master.transform.Find("MSTparam_MasterVolume").gameObject;
        player.masterPlayButton = master.transform.Find("MSTparam_Button_Play").gameObject;
        player.masterStopButton = master.transform.Find("MSTparam_Button_Stop").gameObject;
        player.AlertPopup = Ui("Alert Popup", canvas, false);
        UiText("Text", player.AlertPopup, "No audio files loaded.");

        var files = Add<AudioFileDisplay>("AudioFileDisplay");
        files.dynAudioManager = manager;
        files.mainCam = GameObject.Find("Main Camera");
        files.displayPanel = Ui("Audio File Panel", canvas, false);
        files.LabelParent = Ui("Track Labels", files.displayPanel);
        var waveforms = Ui("Waveforms", files.displayPanel);
        // The label and waveform arrays are sized to match the twelve clips, and index i pairs
        // Label-(i+1) with Waveform-(i+1).
        files.fileLabels = new Text[12];
        files.Spectograms = new Image[12];
        for (int i = 0; i < 12; i++)
        {
            files.fileLabels[i] = UiText("Label-" + (i + 1), files.LabelParent);
            files.Spectograms[i] = UiImage("Waveform-" + (i + 1), waveforms);
        }
        files.fileListA = UiText("File List A", files.displayPanel);
        files.fileListB = UiText("File List B", files.displayPanel);
        files.folderName = UiText("Folder Name", files.displayPanel);
        files.loadingPanel = Ui("Loading Panel", canvas, false);
        files.loadingSlider = UiImage("Loading Bar", files.loadingPanel).gameObject;
        // The sprite covers the whole 512 x 32 texture, with its pivot at the centre.
        files.clearSprite = Sprite.Create(new Texture2D(512, 32), new Rect(0, 0, 512, 32), new Vector2(0.5f, 0.5f));

        var time = Ui("TimeDisplay", canvas).AddComponent<TimeDisplay>();
        time.DynAudioScript = manager;
        time.TimecodeSlider = Ui("Timecode Slider", time.gameObject);
        time.TimecodeSlider.AddComponent<Slider>();
        time.handle = Ui("Handle", time.TimecodeSlider).GetComponent<RectTransform>();
        time.timecodeText = UiText("Timecode", time.gameObject, "0:0:0:0");
        time.isUI = true;

        var tablet = Ui("TabletMenuController", canvas).AddComponent<TabletMenuController>();
        tablet.FileDisplayObj = files.gameObject;
        foreach (var name in new[] { "RestartSong", "RestartSession", "Song-The Kill", "Song-Chili", "Song-Police", "Song-Fly" })
        {
            var button = Ui(name, tablet.gameObject);
            // The button variable is declared inside the loop body, so each lambda captures its
            // own button, and a click on RestartSong passes RestartSong's object to
            // MenuButtonCalled.
            button.AddComponent<Button>().onClick.AddListener(() => tablet.MenuButtonCalled(button));
        }
    }
}
