// Stand-in of the game's servers (login, log, payment, relay, news): one HTTP listener on 127.0.0.1 routing by path.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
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
    public class LogEntry { public string Title, GameId; public JObject Data; }
    public class PaymentEntry { public string Sgid, GameId, Channel; public JObject PayData; }

    class State
    {
        public int NextId = 1;
        public List<string> Sgids = new List<string>();
        public Dictionary<string, string> OpenIds = new Dictionary<string, string>();
        public List<LogEntry> Logs = new List<LogEntry>();
        public List<PaymentEntry> Payments = new List<PaymentEntry>();
        public Dictionary<string, string> Codes = new Dictionary<string, string>();
        public Dictionary<string, string> UsedCodes = new Dictionary<string, string>();
    }

    public class Server : IDisposable
    {
        static readonly byte[] BlankPng = MakePng(4, 4);
        readonly string mDataFolder;
        readonly object mLock = new object();
        readonly List<RequestEntry> mRequests = new List<RequestEntry>();
        State mState = new State();
        HttpListener mListener;

        /// <summary>dataFolder keeps the state between runs (state.json) and may override Data/version.json and news.json; null: memory only.</summary>
        public Server(string dataFolder = null)
        {
            mDataFolder = dataFolder;
            if (dataFolder != null)
            {
                Directory.CreateDirectory(dataFolder);
                if (File.Exists(StateFile)) mState = JsonConvert.DeserializeObject<State>(File.ReadAllText(StateFile));
            }
        }

        public int Port { get; private set; }
        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }
        string StateFile { get { return Path.Combine(mDataFolder, "state.json"); } }

        public IReadOnlyList<RequestEntry> Requests { get { lock (mLock) return mRequests.ToList(); } }
        public IReadOnlyList<LogEntry> Logs { get { lock (mLock) return mState.Logs.ToList(); } }
        public IReadOnlyList<PaymentEntry> Payments { get { lock (mLock) return mState.Payments.ToList(); } }
        public IReadOnlyList<string> IssuedSgids { get { lock (mLock) return mState.Sgids.ToList(); } }

        public void RegisterRedemptionCode(string code, string productId)
        {
            lock (mLock) { mState.Codes[code] = productId; mState.UsedCodes.Remove(code); Save(); }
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

        public void Stop()
        {
            if (mListener == null) return;
            mListener.Close();
            mListener = null;
        }

        public void Dispose() { Stop(); }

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
                string host = req.Headers["X-Forwarded-Host"] ?? req.Headers["Host"] ?? string.Empty;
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
            if (path.EndsWith("/news")) return Json(200, DataFile("news.json"));
            switch (path)
            {
                case "/": return (200, "text/plain", Encoding.UTF8.GetBytes("ok"));
                case "/fastsgidget": return FastSgidGet(host, f);
                case "/logsave": return LogSave(f);
                case "/paysave": return PaySave(f);
                case "/restoredata": return RestoreData(f);
                case "/versionget":
                    return Missing(f, "sgid", "gameid") ?? Json(200, DataFile("version.json"));
                case "/promotion": return Promotion(f);
                case "/redemptioncodeopen": return Json(200, new { open = 1 });
                case "/redemptioncode": return RedemptionCode(f);
                case "/limitfree":
                    return Missing(f, "gameid", "sgid") ?? Json(200, new { free = 0 });
            }
            return (404, "text/plain", Encoding.UTF8.GetBytes("404 Not Found"));
        }

        // The first letter tells the environment, as SGServer checks it: t test hosts, c China ("-cn") hosts, else a.
        (int, string, byte[]) FastSgidGet(string host, Dictionary<string, string> f)
        {
            var missing = Missing(f, "gameid", "equiptype", "channel", "savetime");
            if (missing != null) return missing.Value;
            string h = host.ToLowerInvariant();
            char letter = h.StartsWith("test") ? 't' : h.Contains("-cn") ? 'c' : 'a';
            string sgid = letter + (mState.NextId++).ToString("D9");
            mState.Sgids.Add(sgid);
            Save();
            return Json(200, new { sgid });
        }

        (int, string, byte[]) LogSave(Dictionary<string, string> f)
        {
            var missing = Missing(f, "title", "gameid", "data");
            if (missing != null) return missing.Value;
            JObject data = ParseObject(f["data"]);
            if (data == null) return Fail("data is not a JSON object");
            foreach (string key in new[] { "sgid", "equiptype", "channel" })
                if (string.IsNullOrEmpty(Str(data, key))) return Fail("data." + key + " missing");
            if (!(data["savetime"] is JArray times) || times.Count == 0) return Fail("data.savetime missing");
            mState.Logs.Add(new LogEntry { Title = f["title"], GameId = f["gameid"], Data = data });
            Save();
            return Json(200, new { result = "success" });
        }

        (int, string, byte[]) PaySave(Dictionary<string, string> f)
        {
            var missing = Missing(f, "sgid", "gameid", "paydata", "channel");
            if (missing != null) return missing.Value;
            JObject pay = ParseObject(f["paydata"]);
            if (pay == null) return Fail("paydata is not a JSON object");
            foreach (string key in new[] { "openid", "productID", "orderID" })
                if (string.IsNullOrEmpty(Str(pay, key))) return Fail("paydata." + key + " missing");
            mState.Payments.Add(new PaymentEntry { Sgid = f["sgid"], GameId = f["gameid"], Channel = f["channel"], PayData = pay });
            if (!mState.OpenIds.ContainsKey(Str(pay, "openid"))) mState.OpenIds[Str(pay, "openid")] = f["sgid"];
            Save();
            return Json(200, new { result = "success" });
        }

        // Answers the sgid first saved for the paydata's openid; an openid not seen yet is bound to the asking sgid.
        (int, string, byte[]) RestoreData(Dictionary<string, string> f)
        {
            var missing = Missing(f, "gameid", "paydata", "sgid");
            if (missing != null) return missing.Value;
            string openid = Str(ParseObject(f["paydata"]), "openid");
            if (string.IsNullOrEmpty(openid)) return Fail("paydata.openid missing");
            if (!mState.OpenIds.TryGetValue(openid, out string first))
            {
                mState.OpenIds[openid] = first = f["sgid"];
                Save();
            }
            return Json(200, new { sgid = first });
        }

        (int, string, byte[]) RedemptionCode(Dictionary<string, string> f)
        {
            if (Missing(f, "gameid", "sgid", "code") == null && mState.Codes.TryGetValue(f["code"], out string product)
                && !mState.UsedCodes.ContainsKey(f["code"]))
            {
                mState.UsedCodes[f["code"]] = f["sgid"];
                Save();
                return Json(200, new { productid = product });
            }
            return Json(200, new { cn = "兑换码无效或已被使用", tw = "兌換碼無效或已被使用", en = "This redemption code is invalid or has already been used." });
        }

        (int, string, byte[]) Promotion(Dictionary<string, string> f)
        {
            Func<string, string> v = k => WebUtility.HtmlEncode(f.TryGetValue(k, out string s) ? s : string.Empty);
            string html = "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>More games</title></head><body><h1>More games</h1>"
                + "<p>game " + v("gameid") + ", channel " + v("channel") + ", player " + v("sgid") + ", language " + v("language") + "</p></body></html>";
            return (200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(html));
        }

        string DataFile(string name)
        {
            if (mDataFolder != null && File.Exists(Path.Combine(mDataFolder, name))) return File.ReadAllText(Path.Combine(mDataFolder, name));
            return File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "Data", name));
        }

        void Save()
        {
            if (mDataFolder != null) File.WriteAllText(StateFile, JsonConvert.SerializeObject(mState, Formatting.Indented));
        }

        static (int, string, byte[])? Missing(Dictionary<string, string> f, params string[] keys)
        {
            foreach (string key in keys)
                if (!f.TryGetValue(key, out string value) || string.IsNullOrEmpty(value)) return Fail(key + " missing");
            return null;
        }

        static (int, string, byte[]) Fail(string error) { return Json(400, new { result = "fail", error }); }

        static (int, string, byte[]) Json(int status, object o)
        {
            return (status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(o as string ?? JsonConvert.SerializeObject(o)));
        }

        static JObject ParseObject(string json)
        {
            try { return JsonConvert.DeserializeObject(json) as JObject; }
            catch (JsonException) { return null; }
        }

        static string Str(JObject o, string key) { return o != null && o[key] is JValue v && v.Value != null ? v.Value.ToString() : null; }

        static void ParseFields(string s, Dictionary<string, string> f)
        {
            foreach (string pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                f[WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i))] = i < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(i + 1));
            }
        }

        // A white RGBA PNG: IHDR, one zlib IDAT (filter byte 0 per row), IEND, each chunk with its CRC-32.
        static byte[] MakePng(int w, int h)
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = 0; y < h; y++)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < w * 4; x++) z.WriteByte(255);
                }
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, w);
            BigEndian(ihdr, 4, h);
            ihdr[8] = 8;
            ihdr[9] = 6;
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[data.Length + 12];
            BigEndian(b, 0, data.Length);
            Encoding.ASCII.GetBytes(type).CopyTo(b, 4);
            data.CopyTo(b, 8);
            uint c = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                c ^= b[i];
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? (c >> 1) ^ 0xEDB88320u : c >> 1;
            }
            BigEndian(b, 8 + data.Length, (int)~c);
            s.Write(b, 0, b.Length);
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }
    }
}
