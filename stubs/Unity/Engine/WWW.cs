// Stand-in for the Unity engine's WWW and WWWForm: the request really goes out through
// System.Net.Http; a coroutine that yields it resumes when the answer is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(new FormUrlEncodedContent(fields).ReadAsStringAsync().Result); } }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
    }

    public class WWW : IDisposable
    {
        internal static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly WWWForm form;
        readonly byte[] postData;
        readonly Dictionary<string, string> postHeaders;
        Task<HttpResponseMessage> task;
        byte[] body;
        string failure;

        public string url { get; private set; }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form) { this.url = url; this.form = form; Begin(); }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) { this.url = url; this.postData = postData; postHeaders = headers; Begin(); }

        void Begin()
        {
            if (postData != null)
            {
                ByteArrayContent content = new ByteArrayContent(postData);
                foreach (KeyValuePair<string, string> h in postHeaders ?? new Dictionary<string, string>())
                    if (!content.Headers.TryAddWithoutValidation(h.Key, h.Value)) client.DefaultRequestHeaders.TryAddWithoutValidation(h.Key, h.Value);
                task = client.PostAsync(url, content);
            }
            else task = form == null ? client.GetAsync(url) : client.PostAsync(url, new FormUrlEncodedContent(form.fields));
        }

        public bool isDone
        {
            get
            {
                if (body != null || failure != null) return true;
                // Unlike Unity's non-blocking isDone, each check may block the caller for up to
                // 200 ms while waiting for the answer.
                if (!task.IsCompleted) { task.Wait(TimeSpan.FromMilliseconds(200)); if (!task.IsCompleted) return false; }
                if (task.IsFaulted || task.IsCanceled) { failure = task.Exception?.GetBaseException().Message ?? "canceled"; return true; }
                HttpResponseMessage r = task.Result;
                if (!r.IsSuccessStatusCode) failure = ((int)r.StatusCode) + " " + r.ReasonPhrase;
                body = r.Content.ReadAsByteArrayAsync().Result;
                return true;
            }
        }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone && body != null ? body : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// A blank 2 by 2 texture whatever came back, where Unity would decode the downloaded
        /// image; LoadImageIntoTexture below does nothing either.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(2, 2) { name = url }; } }
        public void LoadImageIntoTexture(Texture2D tex) { }
        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
    }
}
