/*
 * Static tables shared by the audio code: node buffers summed into the output, meter Images by
 * channel slot and by name, and a receive buffer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IOspace2;


public struct DeviceComponentArray
{
    public static float[,] recieveAudio = new float[40, 2048]; //Recieve wire audio (int deck, float audioSignal)

    public static Dictionary<string, IOnode> BufferStreams = new Dictionary<string, IOnode>();

    public static Image[] metersArray = new Image[24];
    public static Dictionary < string ,Image > meterDict= new Dictionary<string,Image>();
    
}
