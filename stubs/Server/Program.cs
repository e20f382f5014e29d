// Stand-in for the game's server (the PHP scripts src/game/define/URL.cs points at): a plain
// HTTP listener on 127.0.0.1 that answers each endpoint with the XML c_xmlLoad and the callers
// parse, keeping one player's state in memory. Replies.cs holds the endpoints, State.cs the state.
//
// Settings: port = first argument, else SOLITAIRE_SERVER_PORT, else 8787.
//   SOLITAIRE_OPTION_XML             level table (default: src/Resources/Xmls/option.xml, found
//                                    upward from this source folder or the working folder)
//   SOLITAIRE_SERVER_VERSION_CHECK   version_check answered to m_xml_version.php (default 1)
//   SOLITAIRE_SERVER_EVENTS=1        announce the events (Halloween, Thanksgiving, Christmas,
//                                    Valentine, jewel sale, sync, St Patrick)
//   SOLITAIRE_SERVER_CA_COMMAND      when set, replies carry this ca_command (reload popup)
//   SOLITAIRE_SERVER_LEVEL           the player's starting level (default 1), see Player.StartAt
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace SolitaireServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0])
                : int.TryParse(Environment.GetEnvironmentVariable("SOLITAIRE_SERVER_PORT"), out int p) ? p : 8787;
            var server = new Server(Server.FindOptionXml());
            server.Start(port);
            Console.WriteLine("solitaire server on " + server.BaseUrl + " (levels: " + server.OptionXml + ")");
            Thread.Sleep(Timeout.Infinite);
        }
    }

    /// <summary>A request: the script name (last path segment) and its form fields.</summary>
    public class Request
    {
        public string Script, Host, Body;
        public Dictionary<string, string> Fields = new Dictionary<string, string>();
        public string this[string name] { get { return Fields.TryGetValue(name, out string v) ? v : ""; } }
        public int Int(string name, int fallback = 0) { return int.TryParse(this[name], out int v) ? v : fallback; }
    }

    public partial class Server
    {
        HttpListener listener;
        Thread loop;
        public string OptionXml { get; private set; }
        public string BaseUrl { get; private set; }
        public Player Player = new Player();
        /// <summary>Every request answered, in order (the tests read which scripts were called).</summary>
        public readonly System.Collections.Concurrent.ConcurrentQueue<Request> Requests = new System.Collections.Concurrent.ConcurrentQueue<Request>();

        public Server(string optionXml)
        {
            OptionXml = optionXml;
            if (int.TryParse(Environment.GetEnvironmentVariable("SOLITAIRE_SERVER_LEVEL"), out int level)) Player.StartAt(level);
        }

        public static string FindOptionXml([CallerFilePath] string here = "")
        {
            string set = Environment.GetEnvironmentVariable("SOLITAIRE_OPTION_XML");
            if (!string.IsNullOrEmpty(set)) return Path.GetFullPath(set);
            foreach (string start in new[] { Path.GetDirectoryName(here), Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = string.IsNullOrEmpty(start) ? null : new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string f = Path.Combine(d.FullName, "src", "Resources", "Xmls", "option.xml");
                    if (File.Exists(f)) return f;
                }
            throw new FileNotFoundException("src/Resources/Xmls/option.xml not found; set SOLITAIRE_OPTION_XML");
        }

        /// <summary>Listens on 127.0.0.1:port and answers on a background thread, one request at a time.</summary>
        public void Start(int port)
        {
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            loop = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext c;
                    try { c = listener.GetContext(); } catch { break; }
                    Serve(c);
                }
            }) { IsBackground = true };
            loop.Start();
        }

        public void Stop() { listener?.Stop(); listener?.Close(); }

        void Serve(HttpListenerContext c)
        {
            var r = new Request { Script = c.Request.Url.Segments.Last().Trim('/'), Host = c.Request.Url.Authority };
            int status = 200;
            byte[] body;
            string type = "text/xml; charset=utf-8";
            try
            {
                using (var s = new StreamReader(c.Request.InputStream, Encoding.UTF8)) r.Body = s.ReadToEnd();
                ReadFields(r, c.Request.Url.Query.TrimStart('?'));
                if ((c.Request.ContentType ?? "").Contains("json")) ReadJsonFields(r);
                else ReadFields(r, r.Body);
                body = Answer(r, ref type);
                Requests.Enqueue(r);
                if (body == null) { status = 404; body = Encoding.UTF8.GetBytes("no such script: " + r.Script); type = "text/plain"; }
            }
            catch (Exception e)
            {
                status = 500;
                body = Encoding.UTF8.GetBytes(e.ToString());
                type = "text/plain";
            }
            Console.WriteLine(c.Request.HttpMethod + " /" + r.Script + " "
                + string.Join(" ", r.Fields.Select(f => f.Key + "=" + (f.Value.Length > 40 ? f.Value.Substring(0, 40) + "..." : f.Value)))
                + " -> " + status + " " + body.Length + "B");
            try
            {
                c.Response.StatusCode = status;
                c.Response.ContentType = type;
                c.Response.ContentLength64 = body.Length;
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
            catch (Exception e) { Console.WriteLine("  (reply not sent: " + e.Message + ")"); }
        }

        static void ReadFields(Request r, string form)
        {
            foreach (string pair in form.Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? "" : pair.Substring(eq + 1);
                r.Fields[Unescape(k)] = Unescape(v);
            }
        }

        /// <summary>A JSON body (the offline sync) is kept whole and its top-level names listed.</summary>
        static void ReadJsonFields(Request r)
        {
            using (JsonDocument d = JsonDocument.Parse(r.Body))
                foreach (JsonProperty p in d.RootElement.EnumerateObject()) r.Fields[p.Name] = p.Value.GetRawText();
        }

        static string Unescape(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

        static byte[] Gzip(byte[] data)
        {
            var m = new MemoryStream();
            using (var z = new GZipStream(m, CompressionLevel.Optimal, true)) z.Write(data, 0, data.Length);
            return m.ToArray();
        }
    }
}
