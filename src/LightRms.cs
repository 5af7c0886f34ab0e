/*
 * Each frame, reads 256 spectrum bins from this object's AudioSource, takes their root mean
 * square, and sets the linked light's intensity to that value times scaleLight.
 */
using UnityEngine;

public class LightRms : MonoBehaviour
{
    public GameObject light;
    private float rmsValue;
    private float sum;
    public float scaleLight;


    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        // Unity requires a power-of-two spectrum size, and 256 bins is one.
        float[] spectrumSamples = new float[256];
        sum = 0;

        GetComponent<AudioSource>().GetSpectrumData(spectrumSamples, 0, FFTWindow.BlackmanHarris);


        for (int i = 0; i < spectrumSamples.Length; i++)
        {
            sum += spectrumSamples[i] * spectrumSamples[i];

        }

        // If every bin were 0.1, the RMS would be 0.1, and with scaleLight 20 the intensity would
        // be 2.
        rmsValue = Mathf.Sqrt(sum / spectrumSamples.Length);

        light.GetComponent<Light>().intensity = rmsValue*scaleLight;

    }

}
