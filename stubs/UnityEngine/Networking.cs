// Stand-in for the Unity engine's web requests (UnityEngine.Networking, WWW, WWWForm): real HTTP.
// UnityWebRequest.hosts points the hosts that the code names at this machine; a request to any
// other host fails as an unknown host, so no request leaves this machine.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
    }

    public class WWW : IDisposable
    {
        readonly Networking.UnityWebRequest request;
        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            request = new Networking.UnityWebRequest(url, postData == null ? "GET" : "POST") { downloadHandler = new Networking.DownloadHandlerBuffer() };
            if (postData != null) request.uploadHandler = new Networking.UploadHandlerRaw(postData);
            if (headers != null) foreach (var h in headers) request.SetRequestHeader(h.Key, h.Value);
            request.SendWebRequest();
        }
        public bool isDone => request.isDone;
        public string error => request.isDone ? request.error : null;
        public string text => request.downloadHandler.text;
        public void Dispose() => request.Dispose();
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler { internal byte[] payload; public byte[] data => payload; }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { payload = data; } }

    public class DownloadHandler : IDisposable
    {
        internal readonly MemoryStream received = new MemoryStream();
        public byte[] data => received.ToArray();
        public string text => Encoding.UTF8.GetString(received.ToArray());
        internal virtual void OnLength(int length) { }
        internal virtual bool OnData(byte[] chunk) { received.Write(chunk, 0, chunk.Length); return true; }
        public void Dispose() { }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>Hands the body to the script's callbacks, as it comes.</summary>
    public class DownloadHandlerScript : DownloadHandler
    {
        public DownloadHandlerScript() { }
        /// <summary>
        /// The preallocated buffer is ignored: unlike Unity, which reuses that buffer and passes a
        /// dataLength that may be shorter than the array, ReceiveData here always gets a fresh
        /// array whose length equals dataLength.
        /// </summary>
        public DownloadHandlerScript(byte[] preallocatedBuffer) { }
        protected virtual bool ReceiveData(byte[] data, int dataLength) => true;
        protected virtual void ReceiveContentLength(int contentLength) { }
        internal override void OnLength(int length) => ReceiveContentLength(length);
        internal override bool OnData(byte[] chunk) => ReceiveData(chunk, chunk.Length);
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>
        /// Unity decodes the downloaded image into the texture; this stub decodes nothing and only
        /// gives a Texture2D named after the url, with width 1 when any bytes arrived and 0
        /// otherwise.
        /// </summary>
        public static Texture2D GetContent(UnityWebRequest www) => new Texture2D { name = www.url, width = www.downloadHandler.data.Length > 0 ? 1 : 0 };
    }
    public class DownloadHandlerAssetBundle : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest request;
        public override bool isDone => request.isDone;
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>Host (or host:port) the code names, to host:port on this machine.</summary>
        public static readonly Dictionary<string, string> hosts = new Dictionary<string, string>();
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };
        static readonly List<UnityWebRequest> running = new List<UnityWebRequest>();
        internal static bool busy => running.Count > 0;

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        readonly ConcurrentQueue<byte[]> chunks = new ConcurrentQueue<byte[]>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool transferDone;
        long contentLength = -1;
        bool lengthReported;

        public UnityWebRequest(string url) : this(url, "GET") { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url, "GET", new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Post(string url, WWWForm form)
        {
            var r = new UnityWebRequest(url, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(form.data));
            r.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return r;
        }

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;

        /// <summary>The url with a host of the hosts setting put in its place; null for a host elsewhere.</summary>
        public static string Route(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return null;
            string to = hosts.TryGetValue(uri.Authority, out string a) ? a : hosts.TryGetValue(uri.Host, out string h) ? h : null;
            if (to != null) return "http://" + to + uri.PathAndQuery;
            return uri.IsLoopback ? url : null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            running.Add(this);
            Engine.OnFrame -= Pump;
            Engine.OnFrame += Pump;
            string target = Route(url);
            Task.Run(() => Transfer(target));
            return new UnityWebRequestAsyncOperation { request = this };
        }

        async Task Transfer(string target)
        {
            try
            {
                if (target == null) { Fail("Cannot resolve destination host"); return; }
                using var message = new HttpRequestMessage(new HttpMethod(method), target);
                if (uploadHandler != null) message.Content = new ByteArrayContent(uploadHandler.payload ?? new byte[0]);
                foreach (var h in requestHeaders)
                    if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
                    {
                        message.Content.Headers.Remove(h.Key);
                        message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                using HttpResponseMessage response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, cancel.Token);
                contentLength = response.Content.Headers.ContentLength ?? -1;
                responseCode = (long)response.StatusCode;
                if (responseCode >= 400) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                using Stream body = await response.Content.ReadAsStreamAsync(cancel.Token);
                var buffer = new byte[16384];
                int n;
                while ((n = await body.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0) chunks.Enqueue(buffer.Take(n).ToArray());
            }
            catch (OperationCanceledException) { Fail(cancel.IsCancellationRequested && !aborted ? "Request timeout" : "Request aborted"); }
            catch (HttpRequestException e) { Fail(e.InnerException is System.Net.Sockets.SocketException s && s.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound ? "Cannot resolve destination host" : "Cannot connect to destination host"); }
            catch (Exception e) { Fail(e.Message); }
            finally { transferDone = true; }
        }

        void Fail(string message) { error = message; isNetworkError = true; }

        /// <summary>On the main thread, once a frame: the length, the data and the end reach the handler.</summary>
        static void Pump(float dt)
        {
            foreach (UnityWebRequest r in running.ToArray())
            {
                bool finished = r.transferDone;
                if (r.downloadHandler != null && !r.lengthReported && (r.contentLength >= 0 || finished) && r.responseCode > 0)
                {
                    r.lengthReported = true;
                    if (r.contentLength >= 0) r.downloadHandler.OnLength((int)r.contentLength);
                }
                while (r.chunks.TryDequeue(out byte[] chunk))
                {
                    if (r.downloadHandler != null && !r.downloadHandler.OnData(chunk)) { r.Abort(); r.error = "Cancelled by script"; }
                }
                if (finished)
                {
                    running.Remove(r);
                    r.isDone = true;
                }
            }
        }

        bool aborted;
        public void Abort()
        {
            if (isDone) return;
            aborted = true;
            cancel.Cancel();
            running.Remove(this);
            if (!transferDone) Fail("Request aborted");
            isDone = true;
        }

        public void Dispose() => Abort();
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(), null);
    }
    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerAssetBundle(), null);
    }
}
