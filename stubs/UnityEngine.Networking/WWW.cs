// Stand-in for Unity's WWW (the older web request). Not Unity: it fetches as UnityWebRequest does,
// when constructed, so it is done when first checked.
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public override bool keepWaiting => !request.isDone;

        /// <summary>The response decoded as a clip (format from its content), or null (error logged).</summary>
        public AudioClip GetAudioClipCompressed()
        {
            if (request.error != null) { Debug.LogError("WWW: " + request.error); return null; }
            try { return AudioDecoder.Decode(request.downloadHandler.data, AudioType.UNKNOWN, WebFetch.FileName(request.url)); }
            catch (Exception e) { Debug.LogError("WWW: cannot decode audio from " + request.url + ": " + e.Message); return null; }
        }

        /// <summary>A blank texture: there is no renderer, so images are not decoded.</summary>
        public Texture2D texture => new Texture2D(2, 2);

        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s);

        public void Dispose() => request.Dispose();
    }
}
