/*
 * A single tooltip panel that follows the mouse, stays inside canvasObj and fades in after a short
 * wait. Callers reach the last-awakened instance through the static Show and Hide methods. Showing
 * starts the fade coroutine, and hiding sets alpha to zero and stops all coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tooltip : MonoBehaviour
{
    private static Tooltip instance;
    [SerializeField] private Camera uiCamera;
    public Text tooltipName,tooltipVal;
    private RectTransform backgroundRectTransform;
    private RectTransform parentTransform;
    public RectTransform canvasObj;
    public AnimationCurve fadeCurve;
    public float duaration = 1;
    bool isFading;
    private void Awake()
    {
        instance = this;
        backgroundRectTransform = transform.Find("background").GetComponent<RectTransform>();
        parentTransform = transform.GetComponent<RectTransform>();

        // After this show and hide, the panel stays active with alpha 0 and no fade running.
        ShowTooltip("hhhhhhhhhhhhhhhhhhhhh");

        HideTooltip();
    }


    void Update()
    {
       
        // Mouse coordinates are screen pixels; dividing by the canvas scale gives canvas units, so
        // x 800 at scale 2 becomes 400. The checks below then keep the background's right and top
        // edges inside the canvas rect.
        Vector2 ancPos = Input.mousePosition / canvasObj.localScale.x;

        // With canvas width 960 and background width 200, an x of 900 is pulled back to 760.
        if (ancPos.x + backgroundRectTransform.rect.width > canvasObj.rect.width)
        {
            ancPos.x = canvasObj.rect.width - backgroundRectTransform.rect.width;
        }
        if (ancPos.y + backgroundRectTransform.rect.height > canvasObj.rect.height)
        {
            ancPos.y = canvasObj.rect.height - backgroundRectTransform.rect.height;
        }

        parentTransform.anchoredPosition = ancPos;
    }

    public IEnumerator DoFade()
    {
        // After 0.6 s, raises CanvasGroup alpha from 0 to 1 over duaration seconds. isFading
        // blocks a new ramp until HideTooltip clears it. With duaration 0 the loop never runs.
        yield return new WaitForSeconds(.6f);
        if (!isFading)
        {
            float timer = 0;
            isFading = true;
            while(timer < duaration)
            {
                timer += Time.deltaTime;
                GetComponent<CanvasGroup>().alpha = timer / duaration;
                yield return null;
            }

        }
        
    }

    public void ShowTooltip(string tooltipString)
    {
        gameObject.SetActive(true);
        StartCoroutine(DoFade());
        tooltipName.text = tooltipString;
        // Calling Update here positions the panel now rather than on the next frame.
        Update();
    }

    private void HideTooltip()
    {
        GetComponent<CanvasGroup>().alpha = 0;
        isFading = false;
        StopAllCoroutines();

    }

    public static void ShowTooltip_Static(string tooltipString)
    {
       
        instance.ShowTooltip(tooltipString);
    }

    public static void HideTooltip_Static()
    {
        instance.HideTooltip();
    }
}
