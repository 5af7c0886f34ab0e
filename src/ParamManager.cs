/*
 * Saves and restores a session as one JSON file with three sections: control values keyed by
 * GameObject name, loaded audio file paths, and patch cables as pairs of patch point names.
 * Controls report their values into ParamDict through UpdateParamInList, while audio files and
 * connections are read at save time from scene objects found by name. Loading parses the chosen
 * file and pushes each section back, in the order params, connections, audio files, to objects
 * found by the same names.
 */
using UnityEngine;
using System.IO;
using SimpleJSON;
using System.Collections.Generic;
using SFB;



public class ParamManager : MonoBehaviour
{
    /// <summary>
    /// Keyed by GameObject name, so two controls with the same name share one entry and one saved
    /// value.
    /// </summary>
    public Dictionary<string,float> ParamDict = new Dictionary<string, float>();
    public Dictionary<string, float> CopyParamDict = new Dictionary<string, float>();

    // Audio Clips/Speaker Message Variables, Makes font bigger when Mouse is near; 
    public Camera cam;
    public GameObject inControl; 
    private float clickedPos; 

    public Material buttonPressed;
    public Material buttonOff;
    public Material soloMuteOff;
    public Material soloMutePressed;
    public Material MonitorSelectOff;
    public Material MonitorSelectPressed;
    // Start is called before the first frame update
    void Start()
    {
    }
    //This will handle the recall from parameter to button
    public void UpdateParamInList(GameObject obj, float val)
    {

        // Indexer assignment adds a new key or overwrites the old value, so only the latest value
        // per name is saved.
        ParamDict[obj.name] = val;
    }
    private void DebugPM()
    {
        Debug.Log("ParamDict Count = " + ParamDict.Count);
    }
    public void SavePreset()
    {
        JSONObject paramJSON = new JSONObject();
        JSONObject audioJSON = new JSONObject();
        JSONObject connectionsJSON = new JSONObject();
        JSONObject parentJSON = new JSONObject();

        GetParams(paramJSON);
        GetAudioClipFiles(audioJSON);
        GetPatchbayConnections(connectionsJSON);

        parentJSON.Add("Params",paramJSON);
        parentJSON.Add("Audio_Files",audioJSON);
        parentJSON.Add("Connections",connectionsJSON);

        string path = Application.dataPath + "/Preset.json";

        // The dialog's result replaces the default path above, and an empty string means the
        // dialog was cancelled.
        path = StandaloneFileBrowser.SaveFilePanel("Save File", "", "MySaveFile", "json");


        if (path != "")
        {
            File.WriteAllText(path, parentJSON.ToString());
        }
        else
            Debug.Log("Empty Filepath, Process Cancelled");

        Debug.Log("Preset Saved");
    }
    public void LoadPreset()
    {
        //Select file in the explorer here
        var path = StandaloneFileBrowser.OpenFilePanel("Open File", "", "", false);

        // An empty array means no file was chosen. Only the first selection is read.
        if (path.Length == 0)
            return;

       string jsonString = File.ReadAllText(path[0]);

       JSONObject mainNode = (JSONObject)JSON.Parse(jsonString);

       // Params load first, then the patchbay is cleared and rebuilt, then the audio files are
       // handed over.
       LoadParams((JSONObject)mainNode["Params"]);
       LoadPatchbayConnections((JSONObject)mainNode["Connections"]);
       LoadAudioClipFiles((JSONObject)mainNode["Audio_Files"]);
    }
    void GetAudioClipFiles(JSONObject jsObj)
    {
        // Keys are numbered from 1 (AudioClip_1, AudioClip_2, ...) in the order of pmFiles.
        int i = 1;
        string[] audioFiles = GameObject.Find("AudioFileDisplay").GetComponent<AudioFileDisplay>().pmFiles;

        foreach (string f in audioFiles)
        {
            jsObj.Add("AudioClip_" + i, f);
            i++;
        }
    }
    void LoadAudioClipFiles(JSONObject jsObj)
    {
        var  audioFiles = new string[jsObj.Count];
        var i = 0;

        foreach (var kvPair in jsObj)
        {
            // The array follows the enumeration order of jsObj, not the numbers in the keys.
            audioFiles[i] = string.IsNullOrEmpty(kvPair.Value) ? "Empty" : kvPair.Value; // a slot saved with no file
            i++;
        }
       GameObject.Find("AudioFileDisplay").GetComponent<AudioFileDisplay>().LoadFromPM(audioFiles);
    }
    void GetParams(JSONObject jsObj)
    {
        foreach (KeyValuePair<string, float> entry in ParamDict)
        {
            jsObj.Add(entry.Key, entry.Value);
        }
    }
    void LoadParams(JSONObject jsObj)
    {
        foreach (var entry in jsObj)
        {
            // Every saved key must name an existing object that carries an IInputController.
            // GameObject.Find returns null for a missing name, and the GetComponent call on it
            // then throws.
            GameObject.Find(entry.Key).GetComponent<IInputController>().LoadFromPM(entry.Value);
        }
    } 

    void GetPatchbayConnections(JSONObject parentObj)
    {
        var connections = GameObject.Find("Patchbay_CamTrigger").GetComponent<Patchbay_Logic>().connectionList;
        int i = 1;

        foreach (GameObject c in connections)
        {
            var conObj = new JSONObject();

            conObj.Add("pPoint_1", c.name); //pPoint_1
            // The second end is the connectedPP of the saved patch point, so each cable is stored
            // once, from the end listed in connectionList.
            conObj.Add("pPoint_2", c.GetComponent<PatchpointLogic>().connectedPP.name);//pPoint_2

            parentObj.Add("Connection_" + i, conObj); // Connection_#
            i++;
        }
    } 
    void LoadPatchbayConnections(JSONObject conObj)
    {
        // Existing cables are removed before the saved ones are reconnected, so loading replaces
        // the patchbay rather than adding to it.
        GameObject.Find("Patchbay_CamTrigger").GetComponent<Patchbay_Logic>().ClearPatchbay();

        foreach (var c in conObj)
        {
            var cObj = (JSONObject)c;

            var startPP = GameObject.Find((string)cObj["pPoint_1"]);
            var endPP = GameObject.Find((string)cObj["pPoint_2"]);

            GameObject.Find("Patchbay_CamTrigger").GetComponent<Patchbay_Logic>().PatchpointConnect(startPP, endPP);
        }
    }
}
