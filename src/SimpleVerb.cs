/*
 * Adds a feedback echo in Unity's audio filter callback: each sample gains the line entry written
 * delayOffset samples earlier times decay, then is written back, so echoes repeat and fade.
 */
using UnityEngine;

public class SimpleVerb : MonoBehaviour
{
    public int delayMilliseconds = 500;
    public float decay = 0.5f;
    public bool isOn = false;
    private float[] delayLine = new float[0];   // the last delayOffset samples, carried across blocks
    private int linePos;

    void Start()
    {
    }
    
    public void OnAudioFilterRead(float[] data, int channels) {
        // 500 ms gives 22,050 entries, counted over interleaved samples.
        int delayOffset = (int)(delayMilliseconds * 44.1f);
        if (delayLine.Length != delayOffset) { delayLine = new float[delayOffset]; linePos = 0; }
        for (int i=0; i < data.Length; i++)
        {
            data[i] += delayLine[linePos] * decay;
            delayLine[linePos] = data[i];
            linePos = (linePos + 1) % delayOffset;
            // When off, the line still fills, but the output is silenced.
            if(!isOn)
            {
                data[i] = 0;
            }
        }
    }
}
