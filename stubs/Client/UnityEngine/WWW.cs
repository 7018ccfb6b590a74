// Stand-in for the Unity engine's WWW and WWWForm: real HTTP GET, and POST of url-encoded form fields,
// run on a background task; a coroutine that yields a WWW resumes once it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {

public class WWWForm {
    private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

    public void AddField(string fieldName, string value) {
        fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    internal HttpContent Encode() { return new FormUrlEncodedContent(fields); }
}

public class WWW : IDisposable, IEngineWait {
    private static readonly HttpClient client = new HttpClient();
    private readonly CancellationTokenSource cancel = new CancellationTokenSource();
    private volatile bool done;
    private byte[] data;
    private string failure;
    private long received, expected = -1;

    /// <summary>Starts a GET of the url.</summary>
    public WWW(string url) : this(url, (HttpContent)null) {}

    /// <summary>Starts a POST of the form's fields to the url.</summary>
    public WWW(string url, WWWForm form) : this(url, form.Encode()) {}

    private WWW(string url, HttpContent content) {
        Task.Run(() => Fetch(url, content));
    }

    private async Task Fetch(string url, HttpContent content) {
        try {
            using (var request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = content })
            using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token)) {
                Interlocked.Exchange(ref expected, response.Content.Headers.ContentLength ?? -1);
                var buffer = new MemoryStream();
                using (Stream stream = await response.Content.ReadAsStreamAsync(cancel.Token)) {
                    var chunk = new byte[81920];
                    int read;
                    while ((read = await stream.ReadAsync(chunk, 0, chunk.Length, cancel.Token)) > 0) {
                        buffer.Write(chunk, 0, read);
                        Interlocked.Add(ref received, read);
                    }
                }
                data = buffer.ToArray();
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        } catch (Exception e) {
            failure = e.Message;
        }
        done = true;
    }

    public bool isDone { get { return done; } }
    bool IEngineWait.IsDone { get { return done; } }

    /// <summary>Null while running and after a success; the failure's message otherwise.</summary>
    public string error { get { return done ? failure : null; } }

    public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
    public string text { get { return Encoding.UTF8.GetString(bytes); } }

    public float progress {
        get {
            if (done) return 1f;
            long total = Interlocked.Read(ref expected);
            return total > 0 ? (float)Interlocked.Read(ref received) / total : 0f;
        }
    }

    /// <summary>Stops the request if it is still running.</summary>
    public void Dispose() {
        cancel.Cancel();
    }
}

}
