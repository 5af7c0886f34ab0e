// Stand-in for Unity's UnityWebRequest, its download handlers and UnityWebRequestMultimedia. Not
// Unity. A request is fetched synchronously when sent (see WebFetch.cs), so it is done when first
// checked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        internal UnityWebRequest(string url, DownloadHandler handler) { this.url = url; downloadHandler = handler; }

        public string url { get; set; }
        public string method { get; set; } = "GET";
        /// <summary>Seconds; 0 waits as long as it takes.</summary>
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, new DownloadHandler());

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second send returns a new operation over the stored result without fetching again;
            // Unity instead throws InvalidOperationException when a request is sent twice.
            if (!isDone)
            {
                var r = WebFetch.Fetch(url, method, headers, timeout);
                isNetworkError = r.NetworkError;
                error = r.Error;
                string handlerError = r.Body == null ? null : downloadHandler?.Receive(r.Body, url, r.Error == null);
                error ??= handlerError;
                isDone = true;
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        /// <summary>The older name of SendWebRequest.</summary>
        public UnityWebRequestAsyncOperation Send() => SendWebRequest();

        /// <summary>
        /// Does nothing here; Unity's Dispose frees the request's native resources and, by default,
        /// its handlers.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; }
        public override bool isDone => webRequest.isDone;
    }

    public class DownloadHandler
    {
        internal byte[] data;
        internal DownloadHandler() { }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        /// <summary>Takes the response body; returns an error text if the handler cannot use it.</summary>
        internal virtual string Receive(byte[] body, string url, bool success) { data = body; return null; }
    }

    /// <summary>
    /// Unlike Unity's, this handler has no public constructor and no streamAudio or compressed
    /// settings.
    /// </summary>
    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly AudioType type;
        AudioClip clip;

        internal DownloadHandlerAudioClip(AudioType type) { this.type = type; }

        internal override string Receive(byte[] body, string url, bool success)
        {
            base.Receive(body, url, success);
            if (!success) return null;
            try { clip = AudioDecoder.Decode(body, type, WebFetch.FileName(url)); return null; }
            catch (Exception e) { return "Failed to decode audio: " + e.Message; }
        }

        /// <summary>The decoded clip, or null if the request failed.</summary>
        public static AudioClip GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAudioClip)?.clip;
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) =>
            new UnityWebRequest(uri, new DownloadHandlerAudioClip(audioType));
    }
}
