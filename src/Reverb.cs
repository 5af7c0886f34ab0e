/*
 * The settings of a reverb device as the older string bridge (VASaudioBridge.BridgeInput2) writes
 * them.
 */
using UnityEngine;

public class Reverb : MonoBehaviour
{
    public float ReverbTime;
    public float ReverbGain;
    public float DryWet;
}
