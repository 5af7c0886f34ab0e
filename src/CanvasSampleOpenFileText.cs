/*
 * Plays an audio file chosen through this button's file dialog. OnClick starts OutputRoutine,
 * which decodes the file into buffer. OnAudioFilterRead then copies buffer into the output,
 * starting at readerIndex.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System.Collections;
using System.IO;
using SFB;

[RequireComponent (typeof(Button))]
public class CanvasSampleOpenFileText : MonoBehaviour, IPointerDownHandler
{
    public string Title = "";
    public string FileName = "";
    public string Directory = "";
    public string Extension = "";
    public bool Multiselect;
    public Text output;

    public AudioClip clip;
    private float[] buffer;

    public int readerIndex = 0;

    public void OnPointerDown(PointerEventData eventData)
    {
        // Do nothing
    }

	// Use this for initialization
	void Start () {
        var btn = GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
    }
	
    private void OnClick()
    {
        var paths = StandaloneFileBrowser.OpenFilePanel(Title, Directory, Extension, Multiselect);
        // Only the first selected path is used. A cancelled dialog returns an empty array, so
        // nothing loads.
        if (paths.Length != 0)
        {
            StartCoroutine(OutputRoutine(new System.Uri(paths[0]).AbsoluteUri));
        }
    }       

    private IEnumerator OutputRoutine(string url)
    {
        using var loader = new WWW(url);
        yield return loader;
        clip = loader.GetAudioClipCompressed();
        buffer = new float[clip.samples * clip.channels];
        clip.GetData(buffer, 0);
        readerIndex = 0;
    }
    void OnAudioFilterRead(float[] data, int channels)
    {
        if (buffer != null)
        {
            // Writes only the first channel of each output frame, from the clip's first channel,
            // and advances readerIndex by the clip's channel count: one frame of the clip per
            // output frame. The other channel is left untouched.
            for (int i = 0; i < data.Length; i += channels)
            {
                if (readerIndex >= buffer.Length)
                {
                    break;
                }
                data[i] = buffer[readerIndex];
                readerIndex += clip.channels;
            }
        }
    }
}
