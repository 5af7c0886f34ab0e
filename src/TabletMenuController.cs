/*
 * Handles tablet button presses by matching parts of the pressed button's name. A restart-song
 * press sets the audio manager's readerIndex back to 0. A restart-session press reloads the room
 * scene. Each song press passes a local folder of that song's track files to the FillAudioClips
 * coroutine of AudioFileDisplay.
 */
using SFB;
using System;
using UnityEngine;
using UnityEngine.Networking;

public class TabletMenuController : MonoBehaviour
{
    public GameObject FileDisplayObj;
    
    public void MenuButtonCalled(GameObject calledButton)
    {
        // These checks are separate ifs, not else-ifs. A name such as "RestartSong Fly" would both
        // reset readerIndex and load a song.
        if (calledButton.name.Contains("RestartSong"))
        {
            GameObject.Find("AudioManager").GetComponent<DynAudioManager>().readerIndex = 0;
        }
        if (calledButton.name.Contains("RestartSession"))
        {
            Application.LoadLevel("NewRoom_Vive_12ch");
        }

        // Only paths[0] is ever assigned, and it is overwritten before each song check, so
        // paths[1] stays null.
        var paths = new string[2];

        paths[0] = "C:\\Users\\AudioUser\\Documents\\MultiTracks\\30SecondsToMars\\TheKill\\AudioFiles";
        if (calledButton.name.Contains("The Kill"))
        {
            Debug.Log("The Kill");
            StartCoroutine(FileDisplayObj.GetComponent<AudioFileDisplay>().FillAudioClips(paths, 0, false));
        }
        paths[0] = "C:\\Users\\AudioUser\\Documents\\Multitracks\\Red Hot Chilli Peppers\\Give It Away\\Audio Files";
        if (calledButton.name.Contains("Chili"))
        {
            Debug.Log("Chili");
            StartCoroutine(FileDisplayObj.GetComponent<AudioFileDisplay>().FillAudioClips(paths, 0, false));
        }
        paths[0] = "C:\\Users\\AudioUser\\Documents\\Multitracks\\The Police\\Message in a Bottle\\Audio Files";
        if (calledButton.name.Contains("Police"))
        {
            Debug.Log("Police");
            StartCoroutine(FileDisplayObj.GetComponent<AudioFileDisplay>().FillAudioClips(paths, 0, false));
        }
        paths[0] = "C:\\Users\\AudioUser\\Documents\\Multitracks\\Foo Fighters\\Learn To Fly\\Audio Files";
        if (calledButton.name.Contains("Fly"))
        {
            Debug.Log("Fly");
            StartCoroutine(FileDisplayObj.GetComponent<AudioFileDisplay>().FillAudioClips(paths, 0, false));
        }
    }
}
