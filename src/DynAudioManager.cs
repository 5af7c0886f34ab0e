/*
 * Drives playback of a channel-strip mixer. At start it collects the scene's audio nodes, groups
 * and meter Images into shared tables and loads each AudioClip into a float array. While
 * ReadyToPlay is set, each audio callback first clears all node and group buffers. It then copies
 * the current slice of clip data into the source nodes through a native routine, runs their
 * ProcessBuffer chain and sums the buffers registered in DeviceComponentArray.BufferStreams into
 * the output. Update reads the master knob and the play and stop buttons to set ReadyToPlay, and
 * readerIndex tracks the playback position across both threads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine.UI;
using System.Linq;
using Rallenix.Utils;
using UnityEngine.SceneManagement;
using IOspace2;

public class DynAudioManager : MonoBehaviour
{

    const string Import = "MyUnityBundle";

    // -------args-------
    // arg 1 : array a
    // arg 2 : Array B
    // arg 3 : length 
    // -------return------
    // - : Adding Array a[i] to array b[i]. 
    [DllImport(Import)]
    static extern void AddArrays(float[] a, float[] b, int length);

    /// <summary>
    /// Native routine that OnAudioFilterRead calls with a node buffer, the clip data, the buffer
    /// length, the channel count and readerIndex as offset.
    /// </summary>
    [DllImport(Import)]
    static extern void FillAudio(float[] a, float[] b, int length, int channels, int offset);



    public int maxSampleSize;
    public AudioClip[] audioclips = new AudioClip[1];
    /// <summary>
    /// One float array per entry of audioclips, filled by FillAudioArray; its indexes line up with
    /// audiosourceIOnodes.
    /// </summary>
    private List<float[]> audioFileData = new List<float[]>();
    public int readerIndex;
    public IOnode[] ioNodeArrayMain;
    public IOnode[] audiosourceIOnodes = new IOnode[24];

    public GroupAudioClass[] GroupAudioArray;

    public GameObject masterVolKnob, masterStopButton, masterPlayButton;
    public float masterVolGain;

    public bool ReadyToPlay;


    /// <summary>
    /// Set in Awake; SoloCounter reaches the manager's solo state through it.
    /// </summary>
    public static DynAudioManager Instance = null;
    public static bool isPlaying;

    public GameObject ghostCam;
    public bool GhostOn = true;

    private Thread thread;
    private string prevtext;

    private int index2;

    // Start is called before the first frame update
    void Start()
    {
        readerIndex = 0;

        // Enables every IOnode under the existing Channel-1 to Channel-24 objects before the node
        // tables are built.
        for (int i = 0; i < 24; i++)
        {
            if (GameObject.Find("Channel-" + (i + 1).ToString()))
            {
                var channel = GameObject.Find("Channel-" + (i + 1).ToString()).GetComponentsInChildren<IOnode>();

                for (int j = 0; j < channel.Length; j++)
                {
                    channel[j].enabled = true;
                }
            }
        }



        GroupAudioArray = new GroupAudioClass[FindObjectsOfType(typeof(GroupAudioClass)).Length];

        // Sized before RefreshAudioObjectHandlers, which fills it in the same order it numbers the
        // nodes.
        ioNodeArrayMain = new IOnode[FindObjectsOfType(typeof(IOnode)).Length];

        RefreshAudioObjectHandlers();

        // initialize the audio devices
        for (int i = 0; i < 24; ++i)
        {
            // Each source found under the key AudioSource-N 0 gets incomingSignalCount raised by
            // one. A missing entry leaves its slot null, and the audio callback skips null slots.
            if (IOnodeData.IOnodeDict.TryGetValue("AudioSource-" + (i + 1).ToString() + " 0", out var source) && source)
            {
                audiosourceIOnodes[i] = source;
                audiosourceIOnodes[i].incomingSignalCount++;
            }
        }
    }

    public void Awake()
    {
        Debug.Log("DSP SAMPLERATE" + AudioSettings.outputSampleRate);
        // Clip loading is a coroutine: maxSampleSize is set before its first yield, but the data
        // arrays are added one per frame.
        StartCoroutine(FillAudioArray());


        Instance = this;
    }

    public IEnumerator FillAudioArray()
    {
        int highestSampleSize = 0;
        maxSampleSize = 0;
        audioFileData.Clear();


        // Finds the longest clip. Each non-null clip's sample count goes to maxSampleSize and
        // highestSampleSize keeps the largest, so clips of 1000 and 3000 samples give 3000.
        for (int i = 0; i < audioclips.Length; i++)
        {
            if (audioclips[i])
            {
                maxSampleSize = audioclips[i].samples;
            }

            if (maxSampleSize > highestSampleSize)
            {
                highestSampleSize = maxSampleSize;
            }

        }
        maxSampleSize = highestSampleSize;

        for (int i = 0; i < audioclips.Length; i++)
        {
            // Every clip gets an array of the longest length, so shorter clips end in zeros, and a
            // null clip still gets an array to keep indexes aligned.
            audioFileData.Add(new float[highestSampleSize]);
            if (audioclips[i] != null)
            {
                audioclips[i].GetData(audioFileData[i], 0);
            }
            else
            {
                Debug.Log("No Clip");
            }

            yield return new WaitForEndOfFrame();
        }
    }









    public void RefreshAudioObjectHandlers()
    {
        GroupAudioArray = new GroupAudioClass[FindObjectsOfType(typeof(GroupAudioClass)).Length];




        int i = 0;
        foreach (GroupAudioClass groupAudio in FindObjectsOfType(typeof(GroupAudioClass)))
        {
            GroupAudioArray[i] = groupAudio;

            i++;
        }




        // Every Image is registered by name, which is how CompGate looks up its meters.
        DeviceComponentArray.meterDict.Clear();

        foreach (Image im in FindObjectsOfType(typeof(Image)))
        {

            DeviceComponentArray.meterDict[im.name] = im;

            // Channel meters take the digits of their name as a 1-based channel, so Ch-12 goes to
            // metersArray[11]. All digits in the name are joined, and a name with no digits makes
            // int.Parse throw.
            if (im.name.Contains("Ch-"))
            {
                string chid = string.Empty;

                for (int j = 0; j < im.name.Length; j++)
                {
                    if (char.IsDigit(im.name[j]))
                    {
                        chid += im.name[j].ToString();
                    }
                }

                int chNumb = int.Parse(chid);


                DeviceComponentArray.metersArray[chNumb - 1] = im;
            }
        }





        // Node names start at slot 1 so that slot 0 can hold None, which maps to a null node; each
        // node's ioIndex equals its slot.
        IOnodeData.IOnameArray = new string[FindObjectsOfType(typeof(IOnode)).Length + 1];
        var index = 1;

        foreach (IOnode ionode in FindObjectsOfType(typeof(IOnode)))
        {

            IOnodeData.IOnameArray[index] = IOnodeData.ContainsChannelName(ionode);
            IOnodeData.IOnodeDict[IOnodeData.ContainsChannelName(ionode)] = ionode;

            if (ioNodeArrayMain.Length != 0)
            {
                ioNodeArrayMain[index - 1] = ionode;
            }

            ionode.ioIndex = index;

            index++;
        }


        IOnodeData.IOnameArray[0] = "None";
        IOnodeData.IOnodeDict["None"] = null;
    }


    public GameObject audioSource1;

    bool didFill;

    void Update()
    {
        if (Input.GetKeyDown("r"))
        {
            if(readerIndex!=0)
            {
                readerIndex = 0;
            }
        }




        if (didFill == false)
        {
            Debug.Log("Did Not Fill!");
            FillAudioArray();
            gameObject.GetComponent<AudioSource>().PlayDelayed(15.0f);


            if (GetComponent<AudioSource>().isPlaying == true)
            {

                didFill = true;
            }
        }
        // Maps knob rotation linearly to gain: -137 gives 0, 0 gives 0.5 and 137 gives 1.
        masterVolGain = (masterVolKnob.GetComponent<KnobInputController>().mKnobRotation - (-137)) * 1.0f / 274.0f;


        // Play engaged with stop released requests playback. Playback starts only with loaded
        // audio and a logged-in user; otherwise the alert shows or the play button is released.
        if (masterStopButton.GetComponent<ButtonInputController>().engaged == false && masterPlayButton.GetComponent<ButtonInputController>().engaged == true)
        {
            if(maxSampleSize==0)
            {
                Debug.Log("No Audio Files LOADED!");
                AlertPopup.SetActive(true);
                Pause();
            }
            else if (LicenseManager.Instance.isLoggedIn==false)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    LicenseManager.Instance.DemoError();
                }
                masterPlayButton.GetComponent<ButtonInputController>().engaged = false;
            }
            else
            {
                ReadyToPlay = true;
            }
   
        }
        else
        {
            // Any other button state stops output. An engaged play or stop button is handed to
            // UpdateParamVIVE, and stop also rewinds to the start.
            ReadyToPlay = false;


            if (masterPlayButton.GetComponent<ButtonInputController>().engaged == true)
            {
                masterPlayButton.GetComponent<ButtonInputController>().UpdateParamVIVE(gameObject, 0, 0, 1f, true);

            }

            if (masterStopButton.GetComponent<ButtonInputController>().engaged == true)
            {
                readerIndex = 0;

                masterStopButton.GetComponent<ButtonInputController>().UpdateParamVIVE(gameObject, 0, 0, 1f, true);

            }
        }
    }
    public int PlayTest = 1;
    public Vector2 scrollPosition = Vector2.zero;

    /// <summary>
    /// Runs on Unity's audio thread for each output block; data arrives holding the attached
    /// AudioSource's samples, interleaved by channel.
    /// </summary>
    void OnAudioFilterRead(float[] data, int channels)
    {
        if (ReadyToPlay==true)
        {


            // Clearing first means only streams registered during this block are mixed; the buses
            // get fresh buffers of the block's length.
            DeviceComponentArray.BufferStreams.Clear();


            IOnodeData.MixBus.bufferStream = new float[data.Length];
            IOnodeData.RecBus.bufferStream = new float[data.Length];
            IOnodeData.SoloBus.bufferStream = new float[data.Length];



            // Every node gets ProcessCount zeroed and ClearBufferArray called, as does every
            // group, before any source is filled.
            for (int l = 0; l < ioNodeArrayMain.Length; l++)
            {
                ioNodeArrayMain[l].ProcessCount = 0;
                ioNodeArrayMain[l].ClearBufferArray();
            }

            for (int i = 0; i < GroupAudioArray.Length; i++)
            {
                if (GroupAudioArray[i])
                {
                    GroupAudioArray[i].ClearBufferArray();
                }
            }

            // Only the first PlayTest sources are read, so with the default of 1 only channel 1
            // plays.
            for (int i = 0; i < PlayTest; i++)
            {
                if (audiosourceIOnodes[i])
                {
                    FillAudio(audiosourceIOnodes[i].bufferStream, audioFileData[i], audiosourceIOnodes[i].bufferStream.Length, channels, readerIndex);
                    audiosourceIOnodes[i].ProcessBuffer();
                }
            }





            // Without solo, each stream is scaled by masterVolGain and added to data. With solo
            // on, only streams whose key contains Solo are written, and they replace data, so the
            // last one wins. Writing i+1 assumes at least two channels.
            if (DeviceComponentArray.BufferStreams.Count > 0)
            {
                foreach (KeyValuePair<string, IOnode> pair in DeviceComponentArray.BufferStreams)
                {
                    for (var i = 0; i < data.Length; i = i + channels)
                    {
                        if (soloIsOn == false)
                        {
                            data[i] = (pair.Value.bufferStream[i] * masterVolGain) + (data[i]) ;

                            data[i + 1] = (pair.Value.bufferStream[i + 1] * masterVolGain) + (data[i + 1]);

                        }

                        if (soloIsOn == true)
                        {
                            if(pair.Key.Contains("Solo")) 
                            {
                                data[i] = pair.Value.bufferStream[i] * masterVolGain;
                                data[i + 1] = pair.Value.bufferStream[i + 1] * masterVolGain;
                            }
                           
                        }
                    }
                }
            }

            // Advances readerIndex by one per frame, so 2048 stereo samples move it by 1024; it
            // wraps to 0 once it reaches maxSampleSize minus 5000.
            for (var i = 0; i < data.Length; i = i + channels)
            {
                readerIndex++;
                if (readerIndex >= (maxSampleSize - 5000))
                {
                    readerIndex = 0;
                }
            }
        }
    }


    /// <summary>
    /// Input 1 adds a solo and 0 removes one. Solo and the SoloBus output stay on while the count
    /// is above zero, so two solos then one release leaves solo on.
    /// </summary>
    public static void SoloCounter(int input)
    {
        if (input == 0)
        {
            input = -1;

        }
        DynAudioManager.Instance.soloCount += input;

        if (DynAudioManager.Instance.soloCount > 0)
        {
             DynAudioManager.Instance.soloIsOn = true;
            GameObject.Find("SoloBus").GetComponent<GroupAudioClass>().toOutput = true;
        }
        else
        {
            DynAudioManager.Instance.soloIsOn = false;
            GameObject.Find("SoloBus").GetComponent<GroupAudioClass>().toOutput = false;
        }
    }

    bool soloIsOn;
    public int soloCount;

    public GameObject AlertPopup;


    /// <summary>
    /// /PLAY PAUSE
    /// </summary>
    public void Play()
    {
        if(LicenseManager.Instance.isLoggedIn==false)
        {

            LicenseManager.Instance.DemoError();
            return;
        }

        // Marks the play button engaged and greys it so that Update sees a play request.
        ReadyToPlay = true;

        masterPlayButton.GetComponent<ButtonInputController>().engaged = true;
        masterPlayButton.GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f, 1);
        Material[] mats = new Material[1];
        mats[0] = masterPlayButton.GetComponent<Renderer>().material;

        masterPlayButton.GetComponent<Renderer>().materials = mats;
    }

    /// <summary>
    /// Pausing while already paused also rewinds, so a second Pause acts as stop.
    /// </summary>
    public void Pause()
    {
        if (ReadyToPlay == false)
        {
            ResetPlayTimer();
        }
        ReadyToPlay = false;

        masterPlayButton.GetComponent<ButtonInputController>().engaged = false;
        masterPlayButton.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1);

    }

    public void ResetPlayTimer()
    {
        readerIndex = 0;
    }

    /// <summary>
    /// Chooses Play or Pause from the play button's engaged flag and mirrors the result in the
    /// static isPlaying.
    /// </summary>
    public void TriggerPlayer()
    {
        if (masterPlayButton.GetComponent<ButtonInputController>().engaged == false)
        {

            Play();
            isPlaying = true;

        }

        else 
        {
            Pause();
            isPlaying = false;

        }
    }

    private void OnGUI2()
    {
    }
}
