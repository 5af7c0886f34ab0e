/*
 * Enables and plays this GameObject's AudioSource for a positive argument; zero or negative
 * disables it.
 */
using UnityEngine;

public class MicInput : MonoBehaviour
{
    private void Start()
    {
    }

    public void TriggerMic(float arg)
    {
        // Expects an AudioSource on this same GameObject.
        AudioSource audio = GetComponent<AudioSource>();
        audio.enabled = arg > 0 ? true : false;
        if (arg > 0)
        {
            audio.Play();
        }
    }
}
