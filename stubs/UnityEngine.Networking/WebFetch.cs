// The engine stand-in's fetching for UnityWebRequest and WWW. Not Unity. file:// addresses and plain
// paths are read from disk; http(s) addresses go only to the base named by the environment variable
// STUDIO_WEB_BASE (e.g. http://127.0.0.1:8085), which replaces their scheme and host. Without it an
// http(s) request fails as a network error, as on a machine with no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;

namespace UnityEngine.Networking
{
    internal static class WebFetch
    {
        internal const string BaseSetting = "STUDIO_WEB_BASE";
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        internal sealed class Result
        {
            public byte[] Body;
            public string Error;
            public bool NetworkError;
        }

        static Result Fail(string error) => new Result { Error = error, NetworkError = true };

        internal static Result Fetch(string url, string method, Dictionary<string, string> headers, int timeout)
        {
            if (string.IsNullOrEmpty(url)) return Fail("Cannot resolve destination host");
            int colon = url.IndexOf("://", StringComparison.Ordinal);
            string scheme = colon > 0 ? url.Substring(0, colon).ToLowerInvariant() : "";
            if (scheme == "" || scheme == "file")
            {
                string path = LocalPath(url);
                try { return new Result { Body = File.ReadAllBytes(path) }; }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
                { return Fail("Cannot connect to destination host (" + path + ")"); }
            }
            if (scheme != "http" && scheme != "https") return Fail("Unsupported protocol");

            string baseUrl = Environment.GetEnvironmentVariable(BaseSetting);
            if (string.IsNullOrEmpty(baseUrl) || !Uri.TryCreate(url, UriKind.Absolute, out var uri))
                return Fail("Cannot resolve destination host");
            // Only the method and headers go out; there is no request body, since this stub has no
            // upload handler like Unity's.
            var request = new HttpRequestMessage(new HttpMethod(method ?? "GET"), baseUrl.TrimEnd('/') + uri.PathAndQuery);
            foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
            using var cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            try
            {
                using var response = client.Send(request, cancel.Token);
                var body = new MemoryStream();
                response.Content.ReadAsStream(cancel.Token).CopyTo(body);
                int code = (int)response.StatusCode;
                return new Result
                {
                    Body = body.ToArray(),
                    Error = code >= 400 ? "HTTP/1.1 " + code + " " + response.ReasonPhrase : null,
                };
            }
            catch (OperationCanceledException) { return Fail("Request timeout"); }
            catch (Exception e) when (e is HttpRequestException || e is IOException) { return Fail("Cannot connect to destination host"); }
        }

        static string LocalPath(string url)
        {
            if (!url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) return url;
            return Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : url.Substring(7);
        }

        /// <summary>The file name of an address without its extension (a decoded clip's name).</summary>
        internal static string FileName(string url)
        {
            int colon = url.IndexOf("://", StringComparison.Ordinal);
            string path = colon > 0 && Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.AbsolutePath : url;
            return Path.GetFileNameWithoutExtension(Uri.UnescapeDataString(path));
        }
    }
}
