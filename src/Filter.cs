/*
 * Applies a second-order low-pass or high-pass filter to this object's audio. Coefficients are
 * recomputed from cutoffFreq, Q and isLowPass whenever the cutoff is set, and again every frame.
 * OnAudioFilterRead runs them over each buffer and keeps two past inputs and two past outputs
 * between calls.
 */
using System;
using UnityEngine;

public class Filter : MonoBehaviour
{
    /// <summary>
    /// History in the order: previous input, input before that, previous output, output before
    /// that.
    /// </summary>
    private float[] buffer = new float[4];
    public float _cuttoff;
    public float Q;
    public float gain = 1f;

    private System.Random RandomNumber = new System.Random();

    public float cutoffFreq
    {
        set
        {
            _cuttoff = value;
            UpdateVariables();
        }
        get
        {
            return _cuttoff;
        }
    }
    public bool isLowPass = true;

    private float alpha;
    private float a0;
    private float a1;
    private float a2;
    private float b0;
    private float b1;
    private float b2;

    private int sampleRate;

    private float omega;

    private float input;
    private float output;
    public bool mute; 

    private float his1 = 0.0f;
    private float his2 = 0.0f;
    private float his3 = 0.0f;
    private float his4 = 0.0f;

    public bool oldEQ;

    void Start()
    {
        sampleRate = AudioSettings.outputSampleRate;
        Debug.Log("SR : " + sampleRate.ToString());
    }

    void Update()
    {
        UpdateVariables();

    }
    private void UpdateVariables()
    {
        omega = 2.0f * Mathf.PI * (cutoffFreq / sampleRate);
        // The clamp writes back into Q and keeps it in (0, 2], so the division below never hits
        // zero.
        Q = Mathf.Clamp(Q, float.Epsilon, 2.0f);
        alpha = Mathf.Sin(omega) / (2.0f * Q);

        if (isLowPass)
        {
            // Every term is divided by a0, so the sample loop never uses it. Example: 48000 Hz, a
            // 1000 Hz cutoff and a Q of 0.707 give omega ≈ 0.131 and alpha ≈ 0.092, then a1 ≈
            // -1.815, a2 ≈ 0.831, b0 = b2 ≈ 0.0039 and b1 ≈ 0.0078. The sums b0+b1+b2 and 1+a1+a2
            // both come to about 0.0157, so DC passes at unit gain.
            a0 = 1 + alpha;
            a1 = (-2 * Mathf.Cos(omega)) / a0;
            a2 = (1 - alpha) / a0;
            b0 = (1 - Mathf.Cos(omega)) / 2 / a0;
            b1 = (1 - Mathf.Cos(omega)) / a0;
            b2 = b0;

        }

        else
        {
            a0 = 1 + alpha;
            a1 = (-2 * Mathf.Cos(omega)) / a0;
            a2 = (1 - alpha) / a0;
            b0 = (1 + Mathf.Cos(omega)) / 2 / a0;
            b1 = (-1 - Mathf.Cos(omega)) / a0;
            b2 = b0;
        }

        Debug.Log("a1 : " + a1.ToString() + "a2 : " + a2.ToString() + "b1 : " + b1.ToString() + "b2 : " + b2.ToString());
    }

    
    void OnAudioFilterRead(float[] data, int channels)
    {
        // Samples pass through unchanged unless oldEQ is true.
        if (!oldEQ)
        {

            oldEQ = false;
            return;
        }

        // Samples arrive interleaved; only the first channel of each frame is filtered, and its
        // result is copied into the second.
        for (int i = 0; i < data.Length; i += channels)
        {
            input = data[i];
            output = b0 * input + b1 * buffer[0] + b2 * buffer[1] - (a1 * buffer[2] + a2 * buffer[3]);
            // Gain scales only the written sample, while the unscaled output goes into the
            // history, so gain does not change the filter's feedback.
            data[i] = output * gain;

            if (channels > 1)
            {
                data[i + 1] = data[i];
            }

            buffer[3] = buffer[2];
            buffer[2] = output;
            buffer[1] = buffer[0];
            buffer[0] = input;
        }
          
    }
    
    
}
