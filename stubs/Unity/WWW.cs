// Stand-in for UnityEngine.WWW and WWWForm: real HTTP with HttpClient (file:/// reads the local file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Requests run as HttpClient calls on the thread pool, gathering the body in memory and
    /// setting done in a finally block, while a static locked list tracks requests in flight so the
    /// engine can wait for or cancel them; file URLs are read synchronously during construction and
    /// are never added to that list.
    /// </summary>
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        /// <summary>application/x-www-form-urlencoded: name=value pairs joined by '&amp;'; an empty name gives "=value".</summary>
        internal byte[] data
        {
            // Unity's WWWForm.data is public; here it is internal.
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields)
                {
                    if (sb.Length > 0)
                        sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(f.Key ?? string.Empty)).Append('=').Append(WebUtility.UrlEncode(f.Value ?? string.Empty));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    /// <summary>The request starts on construction and completes on the thread pool; yield it in a coroutine to wait.</summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false });
        private static readonly List<WWW> pending = new List<WWW>();

        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private Task task;
        private volatile bool done;
        private byte[] body;
        private string failure;
        private long received;
        private long expected = -1;
        private bool disposed;

        public WWW(string url)
        {
            Begin(url, null);
        }

        public WWW(string url, WWWForm form)
        {
            Begin(url, form);
        }

        private void Begin(string url, WWWForm form)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                ReadFile(url);
                return;
            }
            var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (form != null)
            {
                req.Content = new ByteArrayContent(form.data);
                req.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            }
            lock (pending)
                pending.Add(this);
            task = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage resp = await http.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                    using (Stream stream = await resp.Content.ReadAsStreamAsync(cancel.Token))
                    {
                        Interlocked.Exchange(ref expected, resp.Content.Headers.ContentLength ?? -1);
                        var buffer = new MemoryStream();
                        var chunk = new byte[81920];
                        int n;
                        while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, cancel.Token)) > 0)
                        {
                            buffer.Write(chunk, 0, n);
                            Interlocked.Add(ref received, n);
                        }
                        body = buffer.ToArray();
                        if (!resp.IsSuccessStatusCode)
                            failure = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
                finally
                {
                    done = true;
                    lock (pending)
                        pending.Remove(this);
                }
            });
        }

        private void ReadFile(string url)
        {
            string path = url.Substring("file://".Length);
            while (path.StartsWith("//"))
                path = path.Substring(1);
            if (path.Length > 2 && path[0] == '/' && path[2] == ':')
                path = path.Substring(1);
            try
            {
                body = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                failure = "Couldn't open file " + path + ": " + e.Message;
            }
            done = true;
        }

        public bool isDone
        {
            get { return done; }
        }

        /// <summary>Null on success; the status line or transport error otherwise.</summary>
        public string error
        {
            get { return done ? failure : null; }
        }

        public string text
        {
            get { return done && body != null ? Encoding.UTF8.GetString(body) : string.Empty; }
        }

        /// <summary>The response body (null until done).</summary>
        public byte[] bytes
        {
            get { return done ? body : null; }
        }

        /// <summary>Fraction of the body received: by Content-Length while in flight, 1 when done.</summary>
        public float progress
        {
            get
            {
                if (done)
                    return 1f;
                long total = Interlocked.Read(ref expected);
                return total > 0 ? (float)((double)Interlocked.Read(ref received) / total) : 0f;
            }
        }

        /// <summary>A clip whose length comes from the WAV header of the downloaded bytes (0 if they are no WAV).</summary>
        public AudioClip GetAudioClip()
        {
            var clip = new AudioClip(AudioClip.WavLength(bytes));
            Resources.AddLoose(clip);
            return clip;
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            if (!done)
                cancel.Cancel();
        }

        /// <summary>Blocks up to timeoutMs for the requests still in flight (no busy wait).</summary>
        internal static void WaitPending(int timeoutMs)
        {
            Task[] tasks;
            lock (pending)
            {
                tasks = new Task[pending.Count];
                for (int i = 0; i < pending.Count; i++)
                    tasks[i] = pending[i].task;
            }
            tasks = Array.FindAll(tasks, t => t != null);
            if (tasks.Length > 0)
                Task.WaitAll(tasks, timeoutMs);
        }

        internal static bool AnyPending
        {
            get
            {
                lock (pending)
                    return pending.Count > 0;
            }
        }

        internal static void CancelAll()
        {
            WWW[] all;
            lock (pending)
                all = pending.ToArray();
            foreach (WWW w in all)
                w.Dispose();
        }
    }
}
