/*
 * Moves audio between a float buffer and Unity's audio thread. As an input it writes the buffer
 * into the filter's samples; as an output it copies the samples into the buffer and then silences
 * them.
 */
using UnityEngine;

public class IO_Probe : MonoBehaviour
{
    [HideInInspector]
    public float[] buffer;
    public bool isInput;
    bool gd2go = false;
    void Awake()
    {
        buffer = new float[IOspace2.IOnode.BUFSIZE];
        gd2go = true;
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// data.Length must not exceed the 2048 samples allocated in Awake.
    /// </summary>
    void OnAudioFilterRead(float[] data, int channels)
    {
        if (gd2go)
        {
            if (isInput)
            {
                for (int c = 0; c < data.Length; c++)
                    data[c] = buffer[c];
            }
            else
            {
                for (int c = 0; c < data.Length; c++)
                {
                    buffer[c] = data[c];
                    data[c] = 0; // sets this data to zero so the IO is "Silent"
                }
            }
        }
    }
}
