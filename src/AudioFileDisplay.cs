/*
 * Loads audio files from disk into the DynAudioManager's clip slots and keeps the slot labels,
 * spectrogram images and pmFiles paths in step with them. Single-file loading, folder loading,
 * LoadFromPM lists and clearing all go through the FillAudioClips coroutine. That coroutine pauses
 * playback, fills consecutive slots from an offset at one path per frame, and ends by starting the
 * manager's FillAudioArray. File and folder loading are refused with the demo message unless
 * LicenseManager reports a subscription, while the display panel is opened and closed on its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SFB;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class AudioFileDisplay : MonoBehaviour
{
    public GameObject dynAudioManager;
    public GameObject mainCam;
    public GameObject LabelParent;
    public GameObject displayPanel;
    public GameObject loadingPanel;
    public GameObject loadingSlider;
    /// <summary>
    /// Newline-joined list of the last chosen folder paths, built by WriteResult and read only by
    /// the log line in SelectFolder.
    /// </summary>
    private string _path;
    public AudioClip clip;
    /// <summary>
    /// Path loaded into each slot, or "Empty" for a cleared slot, written by FillAudioClips at the
    /// same index as the clip.
    /// </summary>
    public String[] pmFiles = new string[12];
    public Text fileListA;
    public Text fileListB;
    public Text folderName;
    public Text[] fileLabels;
    public Image[] Spectograms;

    public Sprite clearSprite;

    public void Start()
    {



        // Shows names and spectrograms for clips already assigned in the manager; fileLabels needs
        // at least as many entries as the manager has slots, while a null Spectograms entry is
        // just skipped.
        int count = dynAudioManager.GetComponent<DynAudioManager>().audioclips.Length;
        for (int i = 0; i < count; i++)
        {
            fileLabels[i].text = dynAudioManager.GetComponent<DynAudioManager>().audioclips[i].name;
            if (Spectograms[i] != null)
            {
                Spectograms[i].overrideSprite = AudioUtilities.CreateHistogramSprite(dynAudioManager.GetComponent<DynAudioManager>().audioclips[i], Color.black, Color.grey, 512, 32);
            }

        }
        Debug.Log("DSP " + AudioSettings.outputSampleRate);
    }


    private void SetLabels()
    {

    }

    // Clears all the labels, and the audioclips that are assigned
    public void ClearAll()
    {
        // Each slot gets its own clearing coroutine, so the manager is paused and FillAudioArray
        // is started once per slot rather than once overall.
        string[] emptyClip = { "Empty" };
        int count = dynAudioManager.GetComponent<DynAudioManager>().audioclips.Length;
        for (int i = 0; i < count; i++)
        {
            dynAudioManager.GetComponent<DynAudioManager>().audioclips[i] = null;
            StartCoroutine(FillAudioClips(emptyClip, i, true));
        }
    }

    public void ClearSlot(int slot)
    {
        dynAudioManager.GetComponent<DynAudioManager>().audioclips[slot] = null;
        string[] emptyClip = { "Empty" };
        StartCoroutine(FillAudioClips(emptyClip, slot, true));
    }

    public void TriggerDisplay()
    {
        // The test uses activeInHierarchy, so while a parent of the panel is inactive this branch
        // activates the panel instead of hiding it.
        if (displayPanel.activeInHierarchy == false)
        {
            displayPanel.SetActive(true);
        }
        else
        {
            displayPanel.SetActive(false);
        }
    }

    public void CloseDisplay()
    {
        displayPanel.SetActive(false);
    }

    /// <summary>
    /// Paths fill slots from 0 upwards; an "Empty" entry clears its slot instead of loading, and
    /// paths past the last slot are only logged.
    /// </summary>
    public void LoadFromPM(string[] paths)
    {
        Debug.Log("Loading from PM");
        StartCoroutine(FillAudioClips(paths, 0, false));



    }

    public void LoadFile(int index)
    {
        // Without a subscription only the demo message appears and no dialog is opened.
        if (!LicenseManager.Instance.isSubscribed)
        {
            LicenseManager.Instance.DemoError();
            return;
        }

        // Single-selection dialog; a null or empty result returns before any slot is touched, so
        // the slot keeps its clip.
        string[] paths = StandaloneFileBrowser.OpenFilePanel("Open File", "", "", false);
        if (paths == null || paths.Length == 0)
        {
            return;
        }
        Debug.Log("Load Path:" + paths[0]);
        string[] newPaths = { paths[0] };
        StartCoroutine(FillAudioClips(newPaths, index, false));
    }

    public void SelectFolder()
    {
        if (!LicenseManager.Instance.isSubscribed)
        {
            LicenseManager.Instance.DemoError();
            return;
        }
        // Several folders may be picked, but only the first is scanned.
        string[] paths = StandaloneFileBrowser.OpenFolderPanel("Select Folder", "", true);
        if (paths == null || paths.Length == 0)
        {
            return;
        }
        WriteResult(paths);
        Debug.Log("Path Chosen : " + _path);
        DirectoryInfo info = new DirectoryInfo(paths[0]);
        FileInfo[] fileInfo = info.GetFiles("*.wav");
        string[] allPaths = new string[fileInfo.Length];
        int newLen = 0;
        foreach (FileInfo file in fileInfo)
        {
            // Hidden .wav files are dropped, so newLen can end below fileInfo.Length and counts
            // only the filled entries.
            if ((file.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden) continue;
            allPaths[newLen] = file.FullName;
            newLen++;
        }
        if (newLen == 0) return;   // no wav file in the folder

        // The range copies just the first newLen paths, e.g. 5 files with 1 hidden gives 4 paths
        // filling slots 0 to 3.
        StartCoroutine(FillAudioClips(allPaths[..newLen], 0, false));
    }

    private void WriteResult(string[] paths)
    {
        if (paths.Length == 0)
        {
            return;
        }

        _path = "";
        foreach (var p in paths)
        {
            _path += p + "\n";
        }
    }

    // Fill the audio clips in the array, so the player could call it
    public IEnumerator FillAudioClips(string[] paths, int offset, bool isEmpty = false)
    {

        if(paths[0].StartsWith("file://")){
            paths[0] = paths[0].Substring(7);
            paths[0] = WWW.UnEscapeURL(paths[0]);
        }

        if (!isEmpty)
        {
            loadingPanel.SetActive(true);
        }
        // Playback is paused before any slot is swapped.
        dynAudioManager.GetComponent<DynAudioManager>().Pause();
        int slot = offset;
        for (int i = 0; i < paths.Length; ++i)
        {
            string path = paths[i];
            Debug.Log("Filename : "+Path.GetFileName(path));

            // Slots are filled consecutively from offset; a path that would land past the last
            // slot is logged and skipped but still costs a frame.
            if (slot < dynAudioManager.GetComponent<DynAudioManager>().audioclips.Length)
            {
                // Progress assumes twelve slots: slot 0 gives 0 and slot 11 gives 1, matching the
                // twelve entries of pmFiles.
                loadingSlider.GetComponent<Image>().fillAmount = (float)slot / 11.0f;
                if (!isEmpty && path != "Empty") // a preset's slot with no file is cleared
                {
                    
                    // The file is loaded, resampled to the output sample rate, stored in the slot
                    // and drawn with the same 512 by 32 black and grey settings as in Start.
                    clip = AudioUtilities.Load(path);
                    
                    // Change the original sampling rate available in Unity.
                    clip = AudioUtilities.SetSampleRate(clip, AudioSettings.outputSampleRate);
                    Debug.Log("Shes a freq " + clip.frequency);
                    dynAudioManager.GetComponent<DynAudioManager>().audioclips[slot] = clip;
                    Spectograms[slot].overrideSprite = AudioUtilities.CreateHistogramSprite(clip, Color.black, Color.grey, 512, 32);
         

                }
                else
                {
                    // Clearing nulls the clip and shows clearSprite; the label below then shows
                    // the path text, e.g. "Empty".
                    dynAudioManager.GetComponent<DynAudioManager>().audioclips[slot] = null;
                    Spectograms[slot].overrideSprite = clearSprite;
                }
                // Labels are reached as children of LabelParent at the slot's index, not through
                // fileLabels.
                LabelParent.transform.GetChild(slot).GetComponent<Text>().text = Path.GetFileNameWithoutExtension(Path.GetFileName(path));
                pmFiles[slot] = path;
                slot++;
            }
            else
            {
                Debug.Log("Error");
            }

            
            // Waiting a frame per path lets the loading panel and slider redraw between file
            // loads.
            yield return new WaitForEndOfFrame( );
        }
        loadingPanel.SetActive(false);
        // Started only after the whole list is processed, so the manager rebuilds once per call
        // with every new slot set.
        StartCoroutine(dynAudioManager.GetComponent<DynAudioManager>().FillAudioArray());
        Debug.Log("ArrayFilled");

    }

}
