// Stands in for the game's web server (server time, tournament ranking, login and save backup):
// an HttpListener on 127.0.0.1 that keeps everything in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// The server. A tournament round lasts RoundSeconds (one UTC day, named by its date); when a new
/// round begins, the scores of the round before become the "last" round. After each score a
/// player waits WaitSeconds before the next boss battle.
/// </summary>
public sealed class GameServerHost : IDisposable
{
    public const int RoundSeconds = 24 * 60 * 60;
    public const int WaitSeconds = 5 * 60;

    /// <summary>The server clock; a test may replace it to move time on.</summary>
    public Func<DateTimeOffset> Clock = () => DateTimeOffset.UtcNow;
    public string Url { get; private set; }

    class Entry { public string name; public int score; public long order; public long lastPlay; }

    readonly HttpListener listener = new HttpListener();
    readonly object gate = new object();
    List<Entry> current = new List<Entry>(), last = new List<Entry>();
    readonly Dictionary<string, KeyValuePair<int, string>> backups = new Dictionary<string, KeyValuePair<int, string>>();
    long round = long.MinValue, order;

    /// <summary>Starts listening on 127.0.0.1:port; port 0 picks a free port.</summary>
    public static GameServerHost Start(int port = 0)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        GameServerHost host = new GameServerHost();
        host.Url = "http://127.0.0.1:" + port + "/";
        host.listener.Prefixes.Add(host.Url);
        host.listener.Start();
        new Thread(host.Serve) { IsBackground = true }.Start();
        return host;
    }

    public void Dispose()
    {
        listener.Close();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch { return; }
            string reply;
            int status = 200;
            try
            {
                Dictionary<string, string> form = ReadForm(ctx.Request);
                lock (gate) reply = Handle(ctx.Request.Url.AbsolutePath.Trim('/'), form);
                if (reply == null) { status = 404; reply = "not found"; }
            }
            catch (Exception e) { status = 500; reply = e.Message; }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = reply.StartsWith("{") || reply.StartsWith("[") ? "application/json" : "text/plain";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch { }
        }
    }

    /// <summary>Fields of the query string and of a url-encoded body.</summary>
    static Dictionary<string, string> ReadForm(HttpListenerRequest req)
    {
        string text = req.Url.Query.TrimStart('?');
        if (req.HasEntityBody)
        {
            using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8)) text += "&" + r.ReadToEnd();
        }
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (string pair in text.Split('&'))
        {
            if (pair.Length == 0) continue;
            int eq = pair.IndexOf('=');
            string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        return form;
    }

    string Handle(string path, Dictionary<string, string> form)
    {
        long now = Clock().ToUnixTimeMilliseconds();
        NextRound(now);
        string nick;
        form.TryGetValue("nickName", out nick);
        Entry me = current.Find(e => e.name == nick);
        switch (path)
        {
            case "gettime":
                return now.ToString();
            case "getuserscore":
                int score;
                string s;
                if (string.IsNullOrEmpty(nick) || !form.TryGetValue("score", out s) || !int.TryParse(s, out score) || score < 0)
                    return "HACKED";
                bool newRecord = me == null || score > me.score;
                if (me == null) current.Add(me = new Entry { name = nick, order = order++ });
                if (newRecord) me.score = score;
                me.lastPlay = now;
                return "{\"rank\":" + Ranked(current).IndexOf(me) + ",\"newRecord\":" + (newRecord ? "true" : "false") + "}";
            case "getuserrank":
                Entry before = last.Find(e => e.name == nick);
                return "{\"rank\":" + Ranked(current).IndexOf(me) + ",\"last_rank\":" + Ranked(last).IndexOf(before)
                    + ",\"total\":" + last.Count + ",\"currentName\":" + Quote(RoundName()) + "}";
            case "getLeaderboard":
                List<Entry> list = Ranked(current);
                return "[" + string.Join(",", list.Take(100).Select((e, i) =>
                    "{\"rank\":" + (i + 1) + ",\"userId\":" + Quote(e.name) + ",\"score\":" + e.score + "}")) + "]";
            case "getlefttime":
                if (nick == null) return "ERROR";
                long wait = me == null ? 0 : Math.Max(0, (me.lastPlay + WaitSeconds * 1000L - now + 999) / 1000);
                long left = (round + 1) * RoundSeconds - now / 1000;
                return "{\"time\":" + wait + ",\"battleLeftTime\":" + left + "}";
            case "login":
                // A player without a nickname plays as a guest and has no backup.
                return "OK";
            case "backup":
                int count;
                string data, c;
                if (string.IsNullOrEmpty(nick) || !form.TryGetValue("data", out data) || !form.TryGetValue("count", out c) || !int.TryParse(c, out count))
                    return "ERROR";
                // A save whose accessory write count is behind the backup is an older copy.
                KeyValuePair<int, string> old;
                if (backups.TryGetValue(nick, out old) && count < old.Key) return "NOTMATCHED";
                backups[nick] = new KeyValuePair<int, string>(count, data);
                return "OK";
        }
        return null;
    }

    /// <summary>Moves to the round the clock is in; the scores of the round just ended become "last".</summary>
    void NextRound(long now)
    {
        long r = now / 1000 / RoundSeconds;
        if (r == round) return;
        last = r == round + 1 ? current : new List<Entry>();
        current = new List<Entry>();
        round = r;
    }

    string RoundName()
    {
        return DateTimeOffset.FromUnixTimeSeconds(round * RoundSeconds).ToString("yyyy-MM-dd");
    }

    static List<Entry> Ranked(List<Entry> entries)
    {
        return entries.OrderByDescending(e => e.score).ThenBy(e => e.order).ToList();
    }

    static string Quote(string s)
    {
        StringBuilder b = new StringBuilder("\"");
        foreach (char ch in s)
        {
            if (ch == '"' || ch == '\\') b.Append('\\').Append(ch);
            else if (ch < ' ') b.Append("\\u").Append(((int)ch).ToString("x4"));
            else b.Append(ch);
        }
        return b.Append('"').ToString();
    }

    /// <summary>Usage: GameServer [port or base URL]; else GAME_SERVER_URL, else port 5080.</summary>
    public static void Main(string[] args)
    {
        string arg = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        int port = 5080;
        if (!string.IsNullOrEmpty(arg) && !int.TryParse(arg, out port)) port = new Uri(arg).Port;
        using (GameServerHost host = Start(port))
        {
            Console.WriteLine("Game server listening on " + host.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
