/*
 * Shows the DynAudioManager playback position as an H:M:S:ms timecode and moves a slider to match
 * it. A press on the slider handle, or a double tap, starts a drag that seeks when the mouse is
 * released. While a drag lasts, the text previews the slider's time and the slider stops following
 * playback. With isUI set, the space key triggers the player and the return key resets the play
 * timer.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TimeDisplay : MonoBehaviour, IPointerDownHandler
{
    public GameObject DynAudioScript;
    
    public GameObject TimecodeSlider;
    public RectTransform handle;

    public Text timecodeText;
    private bool isDragging = false;
    public bool isUI;
    int lastIndex = 0;
    public void OnPointerDown(PointerEventData data)
    {
        
        // A drag starts only when the raycast hit an object whose name contains "Handle"; a press
        // anywhere else on this object leaves isDragging unchanged.
        if (data.pointerCurrentRaycast.gameObject.name.Contains("Handle"))
        {
            isDragging = true;

        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).tapCount == 2)
            {
                isDragging = true;
            }
        }
    }
    
    
    void Update()
    {

        // readerIndex counts samples, so dividing it by the output sample rate gives seconds:
        // 96000 at 48000 Hz is 2 s, shown as "0:0:2:0". No field is zero-padded, and "D1" only
        // sets a minimum of one digit, so 5 ms shows as "5".
        TimeSpan ts = TimeSpan.FromSeconds((float)DynAudioManager.Instance.readerIndex / (float)AudioSettings.outputSampleRate);
        
        string timecode = ts.Hours.ToString();
        timecode += ":";
        timecode += ts.Minutes;
        timecode += ":";
        timecode += ts.Seconds;
        timecode += ":";
        timecode += ts.Milliseconds.ToString("D1");
        
        timecodeText.text = timecode;

        lastIndex = DynAudioManager.Instance.readerIndex;

        // Pins the handle to the fixed anchored position (0, 1.72) on every frame.
        handle.anchoredPosition = new Vector2(0, 1.72f);
        // Release ends the drag and seeks: a slider value of 0.5 with maxSampleSize 480000 sets
        // readerIndex to 240000.
        if (Input.GetMouseButtonUp(0)&& isDragging)
        {
            int val = (int)(TimecodeSlider.GetComponent<Slider>().value * DynAudioManager.Instance.maxSampleSize);
            DynAudioManager.Instance.readerIndex = val;
            isDragging = false;
        }
        else if(isDragging)
        {
            int val = (int)(TimecodeSlider.GetComponent<Slider>().value* DynAudioManager.Instance.maxSampleSize);
            
            ts = TimeSpan.FromSeconds((float)val / (float)AudioSettings.outputSampleRate);
            
            string dragTimecode = ts.Hours.ToString();
            dragTimecode += ":";
            dragTimecode += ts.Minutes;
            dragTimecode += ":";
            dragTimecode += ts.Seconds;
            dragTimecode += ":";
            dragTimecode += ts.Milliseconds.ToString("D1");
            timecodeText.text = dragTimecode;
        }

        if (isUI)
        {
            if (Input.GetKeyDown("space"))
            {
                Debug.Log("Trigger Player");
                DynAudioManager.Instance.TriggerPlayer();
            }

            //reset
            if (Input.GetKeyDown("return"))
            {
                DynAudioManager.Instance.ResetPlayTimer();
            }
        }

        // With maxSampleSize 0 and readerIndex 0, the division is 0/0 = NaN, which is replaced
        // with 0 before it reaches the slider.
        float pos = DynAudioManager.Instance.readerIndex / (float)DynAudioManager.Instance.maxSampleSize;
        if (float.IsNaN(pos))
        {
            pos = 0;
        }
        // Skipped while dragging, so the value the user drags to is still there when the release
        // reads it.
        if (!isDragging)
        {
            TimecodeSlider.GetComponent<Slider>().value = pos;
        }
    }
}
