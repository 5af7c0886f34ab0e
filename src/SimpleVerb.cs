using UnityEngine;

public class SimpleVerb : MonoBehaviour
{
    public int delayMilliseconds = 500;
    public float decay = 0.5f;
    public bool isOn = false;

    void Start()
    {
    }
    
    public void OnAudioFilterRead(float[] data, int channels) {
        int delayOffset = (int)(delayMilliseconds * 44.1f);
        for (int i=0; i < data.Length-delayOffset; i++)
        {
            data[i+delayOffset] += data[i] * decay;
            if(!isOn)
            {
                data[i] = 0;
            }
        }
    }
}
