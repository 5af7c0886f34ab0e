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

        TimeSpan ts = System.TimeSpan.FromSeconds((float)DynAudioManager.Instance.readerIndex / (float)AudioSettings.outputSampleRate);
        
        string ms = ts.Hours.ToString();
        ms += ":";
        ms += ts.Minutes;
        ms += ":";
        ms += ts.Seconds;
        ms += ":";
        ms += ts.Milliseconds.ToString("D1");
        
        timecodeText.text = ms;

        lastIndex = DynAudioManager.Instance.readerIndex;

        handle.anchoredPosition = new Vector2(0, 1.72f);
        if (Input.GetMouseButtonUp(0)&& isDragging)
        {
            int val = (int)(TimecodeSlider.GetComponent<Slider>().value * DynAudioManager.Instance.maxSampleSize);
            DynAudioManager.Instance.readerIndex = val;
            isDragging = false;
        }
        else if(isDragging)
        {
            int val = (int)(TimecodeSlider.GetComponent<Slider>().value* DynAudioManager.Instance.maxSampleSize);
            
            ts = System.TimeSpan.FromSeconds((float)val / (float)AudioSettings.outputSampleRate);
            
            string m = ts.Hours.ToString();
            m += ":";
            m += ts.Minutes;
            m += ":";
            m += ts.Seconds;
            m += ":";
            m += ts.Milliseconds.ToString("D1");
            timecodeText.text = m;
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

        float pos = (float)(DynAudioManager.Instance.readerIndex / (float)DynAudioManager.Instance.maxSampleSize);
        if (float.IsNaN(pos))
        {
            pos = 0;
        }
        if (!isDragging)
        {
            TimecodeSlider.GetComponent<Slider>().value = pos;
        }
    }
}
