// Stand-in of the game's servers (login, log, payment, relay, news): one HTTP listener on 127.0.0.1 routing by path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class RequestEntry { public string Method, Path, Host; public Dictionary<string, string> Fields; }
    public class LogEntry { public string Title; public JObject Data; }
    public class PaymentEntry { public string Sgid, GameId, Channel; public JObject PayData; }

    public class Server : IDisposable
    {
        static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAYAAACp8Z5+AAAAD0lEQVR42mP4jwYYSBcAAHg8P8HhlZXvAAAAAElFTkSuQmCC");
        readonly object mLock = new object();
        readonly List<RequestEntry> mRequests = new List<RequestEntry>();
        readonly List<string> mSgids = new List<string>();
        readonly Dictionary<string, string> mOpenIds = new Dictionary<string, string>();
        readonly List<LogEntry> mLogs = new List<LogEntry>();
        readonly List<PaymentEntry> mPayments = new List<PaymentEntry>();
        readonly Dictionary<string, string> mCodes = new Dictionary<string, string>();
        HttpListener mListener;

        public int Port { get; private set; }
        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

        public IReadOnlyList<RequestEntry> Requests { get { lock (mLock) return mRequests.ToList(); } }
        public IReadOnlyList<LogEntry> Logs { get { lock (mLock) return mLogs.ToList(); } }
        public IReadOnlyList<PaymentEntry> Payments { get { lock (mLock) return mPayments.ToList(); } }
        public IReadOnlyList<string> IssuedSgids { get { lock (mLock) return mSgids.ToList(); } }

        public void RegisterRedemptionCode(string code, string productId)
        {
            lock (mLock) mCodes[code] = productId;
        }

        public void Start(int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port;
                if (p == 0)
                {
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    p = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                }
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try { listener.Start(); }
                catch (Exception) when (port == 0 && attempt < 5) { listener.Close(); continue; }
                mListener = listener;
                Port = p;
                break;
            }
            Task.Run(() => Loop(mListener));
        }

        public void Dispose()
        {
            if (mListener == null) return;
            mListener.Close();
            mListener = null;
        }

        async Task Loop(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            (int status, string type, byte[] body) reply;
            try
            {
                var req = ctx.Request;
                var fields = new Dictionary<string, string>();
                ParseFields(req.Url.Query.TrimStart('?'), fields);
                if (req.HasEntityBody)
                    using (var reader = new StreamReader(req.InputStream, Encoding.UTF8)) ParseFields(reader.ReadToEnd(), fields);
                string host = req.Headers["X-Forwarded-Host"] ?? string.Empty;
                lock (mLock)
                {
                    mRequests.Add(new RequestEntry { Method = req.HttpMethod, Path = req.Url.AbsolutePath, Host = host, Fields = fields });
                    reply = Route(req.Url.AbsolutePath, host, fields);
                }
            }
            catch (Exception e)
            {
                reply = Json(500, new { result = "fail", error = e.Message });
            }
            try
            {
                ctx.Response.StatusCode = reply.status;
                ctx.Response.ContentType = reply.type;
                ctx.Response.ContentLength64 = reply.body.Length;
                ctx.Response.OutputStream.Write(reply.body, 0, reply.body.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        (int, string, byte[]) Route(string path, string host, Dictionary<string, string> f)
        {
            if (path.StartsWith("/uploads/")) return (200, "image/png", BlankPng);
            switch (path)
            {
                case "/fastsgidget": return FastSgidGet(host);
                case "/logsave":
                    mLogs.Add(new LogEntry { Title = f["title"], Data = JObject.Parse(f["data"]) });
                    return Json(200, new { result = "success" });
                case "/paysave": return PaySave(f);
                case "/restoredata": return RestoreData(f);
                case "/versionget": return Json(200, DataFile("version.json"));
                case "/promotion": return Promotion(f);
                case "/redemptioncodeopen": return Json(200, new { open = 1 });
                case "/redemptioncode": return RedemptionCode(f);
                case "/limitfree": return Json(200, new { free = 0 });
                case "/news": return Json(200, DataFile("news.json"));
            }
            return (404, "text/plain", Encoding.UTF8.GetBytes("404 Not Found"));
        }

        // The first letter tells the environment, as SGServer checks it: t test hosts, c China ("-cn") hosts, else a.
        (int, string, byte[]) FastSgidGet(string host)
        {
            string h = host.ToLowerInvariant();
            char letter = h.StartsWith("test") ? 't' : h.Contains("-cn") ? 'c' : 'a';
            string sgid = letter + (mSgids.Count + 1).ToString("D9");
            mSgids.Add(sgid);
            return Json(200, new { sgid });
        }

        (int, string, byte[]) PaySave(Dictionary<string, string> f)
        {
            JObject pay = JObject.Parse(f["paydata"]);
            mPayments.Add(new PaymentEntry { Sgid = f["sgid"], GameId = f["gameid"], Channel = f["channel"], PayData = pay });
            mOpenIds.TryAdd((string)pay["openid"], f["sgid"]);
            return Json(200, new { result = "success" });
        }

        // Answers the sgid first saved for the paydata's openid; an openid not seen yet is bound to the asking sgid.
        (int, string, byte[]) RestoreData(Dictionary<string, string> f)
        {
            string openid = (string)JObject.Parse(f["paydata"])["openid"];
            mOpenIds.TryAdd(openid, f["sgid"]);
            return Json(200, new { sgid = mOpenIds[openid] });
        }

        (int, string, byte[]) RedemptionCode(Dictionary<string, string> f)
        {
            if (mCodes.TryGetValue(f["code"], out string product)) return Json(200, new { productid = product });
            return Json(200, new { cn = "兑换码无效或已被使用", tw = "兌換碼無效或已被使用", en = "This redemption code is invalid or has already been used." });
        }

        (int, string, byte[]) Promotion(Dictionary<string, string> f)
        {
            Func<string, string> v = k => WebUtility.HtmlEncode(f.TryGetValue(k, out string s) ? s : string.Empty);
            string html = "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>More games</title></head><body><h1>More games</h1>"
                + "<p>game " + v("gameid") + ", channel " + v("channel") + ", player " + v("sgid") + ", language " + v("language") + "</p></body></html>";
            return (200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(html));
        }

        static string DataFile(string name)
        {
            return File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "Data", name));
        }

        static (int, string, byte[]) Json(int status, object o)
        {
            return (status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(o as string ?? JsonConvert.SerializeObject(o)));
        }

        static void ParseFields(string s, Dictionary<string, string> f)
        {
            foreach (string pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                f[WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i))] = i < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(i + 1));
            }
        }
    }
}
