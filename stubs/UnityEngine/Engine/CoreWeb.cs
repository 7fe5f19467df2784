// Stand-in for the Unity engine's WWW and WWWForm: real HTTP requests (isDone waits for the answer, so runs repeat exactly).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Task task;
        byte[] data;
        string err;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            // a thread of its own: Fetch blocks, and hundreds at once (a long ads list) would starve the pool into timeouts
            task = Task.Factory.StartNew(() => Fetch(postData, headers), TaskCreationOptions.LongRunning);
        }

        void Fetch(byte[] postData, Dictionary<string, string> reqHeaders)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    // "file:///" + an absolute path (as the scripts write it) gives "//path", which is the same file on Unix
                    var path = OperatingSystem.IsWindows() ? new Uri(url).LocalPath : Uri.UnescapeDataString(url.Substring(7));
                    if (File.Exists(path)) data = File.ReadAllBytes(path); else err = "Couldn't open file " + path;
                    return;
                }
                using var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                foreach (var h in reqHeaders ?? new Dictionary<string, string>())
                {
                    if (req.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) req.Content.Headers.Remove("Content-Type");
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using var res = http.Send(req);
                using (var ms = new MemoryStream()) { res.Content.ReadAsStream().CopyTo(ms); data = ms.ToArray(); }
                headers["STATUS"] = "HTTP/" + res.Version + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
                foreach (var h in res.Headers.Concat(res.Content.Headers)) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                if ((int)res.StatusCode >= 400) err = (int)res.StatusCode + " " + res.ReasonPhrase;
            }
            catch (TaskCanceledException) { err = "Request timeout"; }
            catch (HttpRequestException) { err = "Cannot connect to destination host"; }
            catch (Exception e) { err = e.Message; }
        }

        public string url { get; }
        public bool isDone { get { task.Wait(); return true; } }
        public float progress => task.IsCompleted ? 1f : 0f;
        public string error => isDone ? err : null;
        public byte[] bytes => isDone ? data ?? new byte[0] : null;
        public int bytesDownloaded => task.IsCompleted ? data?.Length ?? 0 : 0;
        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        public Dictionary<string, string> responseHeaders => isDone ? headers : new Dictionary<string, string>();
        public Texture2D texture { get { var t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; } }
        /// <summary>
        /// This stub ignores the downloaded bytes and builds a clip with fixed arguments (8000
        /// samples, 1 channel, 8000 Hz); Unity decodes the response into the clip.
        /// </summary>
        public AudioClip audioClip => AudioClip.Create(Path.GetFileNameWithoutExtension(url), 8000, 1, 8000, false);
        public void LoadImageIntoTexture(Texture2D tex) { if (bytes.Length > 0) tex.LoadImage(bytes); }
        public void Dispose() { }

    }

    public sealed class WWWForm
    {
        readonly List<(string name, byte[] data, string file, string mime)> parts = new List<(string, byte[], string, string)>();
        bool binary;
        const string Boundary = "UnityStandInFormBoundary7d91";

        public void AddField(string fieldName, string value) => AddField(fieldName, value, Encoding.UTF8);
        public void AddField(string fieldName, string value, Encoding e) => parts.Add((fieldName, e.GetBytes(value ?? ""), null, "text/plain; charset=\"utf-8\""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, null, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            binary = true;
            parts.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = binary ? "multipart/form-data; boundary=" + Boundary : "application/x-www-form-urlencoded"
        };

        public byte[] data
        {
            get
            {
                if (!binary)
                    return Encoding.ASCII.GetBytes(string.Join("&", parts.Select(p => HttpUtility.UrlEncode(p.name) + "=" + HttpUtility.UrlEncode(p.data))));
                var ms = new MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var p in parts)
                {
                    W("--" + Boundary + "\r\nContent-Type: " + p.mime + "\r\nContent-disposition: form-data; name=\"" + p.name + "\"" +
                      (p.file != null ? "; filename=\"" + p.file + "\"" : "") + "\r\n\r\n");
                    ms.Write(p.data, 0, p.data.Length);
                    W("\r\n");
                }
                W("--" + Boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }
}
