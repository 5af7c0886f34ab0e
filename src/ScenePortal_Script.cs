/*
 * Loads the scene named in myLevel when an object whose name contains "head" enters this trigger,
 * or when ChangeScene is called.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using SimpleJSON;

using System.Net.Sockets;
using UnityEngine.SceneManagement;



public class ScenePortal_Script : MonoBehaviour {
    private string myLevel = "NewRoom_Vive_12ch";

    private void OnTriggerEnter(Collider col)
    {
        // Contains is case-sensitive, so a name with "Head" does not load the scene.
        if (col.gameObject.name.Contains("head"))
        {
            Application.LoadLevel(myLevel);
        }
    }

    public void ChangeScene()
    { 
        Application.LoadLevel(myLevel);
    }
}
