// Stand-in for BestHTTP (the HTTP client asset): HTTPRequest sends its form POST for real
// through System.Net.Http. The answer is taken in on the game's frame loop (Engine.Tweens,
// once a frame, on the loop's thread): the frame after Send waits for it, so State turns
// Finished (or Error) at a repeatable frame however fast the server is.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods { Post }

    /// <summary>In order: the states before Finished are in flight, the ones from Finished on are over.</summary>
    public enum HTTPRequestStates { Initial, Queued, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }

    public class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }
        public byte[] Data { get; internal set; }
        public string DataAsText { get { return Data == null ? "" : Encoding.UTF8.GetString(Data); } }
    }

    public class HTTPRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        static readonly List<HTTPRequest> pending = new List<HTTPRequest>();
        static HTTPRequest() { Engine.Tweens += Poll; }

        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        Task<HttpResponseMessage> task;

        public Uri Uri { get; private set; }
        public HTTPRequestStates State { get; private set; }
        public HTTPResponse Response { get; private set; }
        public Exception Exception { get; private set; }

        public HTTPRequest(Uri uri, HTTPMethods method) { Uri = uri; }

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        public HTTPRequest Send()
        {
            if (task != null) return this;
            State = HTTPRequestStates.Processing;
            task = client.PostAsync(Uri, new FormUrlEncodedContent(fields));
            pending.Add(this);
            return this;
        }

        static void Poll()
        {
            foreach (HTTPRequest r in pending.ToArray())
            {
                r.Finish();
                pending.Remove(r);
            }
        }

        void Finish()
        {
            try
            {
                HttpResponseMessage m = task.GetAwaiter().GetResult();
                Response = new HTTPResponse { StatusCode = (int)m.StatusCode, Data = m.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult() };
                State = HTTPRequestStates.Finished;
            }
            catch (TaskCanceledException e) { Exception = e; State = HTTPRequestStates.TimedOut; }
            catch (Exception e) { Exception = e; State = HTTPRequestStates.Error; }
            if (State != HTTPRequestStates.Finished) Debug.LogWarning("[BestHTTP] " + Uri + ": " + State + " " + Exception?.GetBaseException().Message);
        }
    }
}
