/*
 * Calls two functions exported by the native UnityLib library: it logs PrintANumber and Add(1, 2)
 * once at start and shows PrintANumber's result in an on-screen label.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class CallNativeCode : MonoBehaviour
{
    [DllImport("UnityLib", EntryPoint = "PrintANumber", CharSet = CharSet.Ansi)]
    static extern Int32 PrintANumber();

    [DllImport("UnityLib", EntryPoint = "Add", CharSet = CharSet.Ansi)]
    static extern Int32 Add(Int32 a, Int32 b);
    private void Start()
    {
        Debug.Log("Pring a number " + PrintANumber().ToString());
        Debug.Log("Gain a number " + Add(1, 2).ToString());
    }

    void OnGUI()
    {
        // OnGUI can run several times per frame, so the native call repeats for each GUI event.
        GUI.Label(new Rect(15, 325, 450, 100), "adding " + PrintANumber().ToString());
    }
}
