// Stand-in for the game's HTTP server (not rebuilt): a plain HttpListener on 127.0.0.1.
// GetTIME.php answers the real clock, GetMID.php assigns numeric MIDs kept in <dataDir>/mid.txt,
// Info.php / Info_delay.php answer the settings file (server-settings.txt, key=value lines),
// any other *.php (the game's writers) appends the posted fields to <dataDir>/<name>.log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServerStandIn
{
    HttpListener listener;
    string settingsFile;
    string dataDir;
    readonly object fileLock = new object();

    public string BaseUrl { get; private set; }

    // port 0: GAME_SERVER_PORT if set, else a free port.
    public static GameServerStandIn Start(string settingsFile, string dataDir, int port = 0)
    {
        if (port == 0)
        {
            int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port);
        }
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Directory.CreateDirectory(dataDir);

        GameServerStandIn s = new GameServerStandIn();
        s.settingsFile = settingsFile;
        s.dataDir = dataDir;
        s.BaseUrl = "http://127.0.0.1:" + port;
        s.listener = new HttpListener();
        s.listener.Prefixes.Add(s.BaseUrl + "/");
        s.listener.Start();
        Thread t = new Thread(s.Loop);
        t.IsBackground = true;
        t.Name = "GameServerStandIn";
        t.Start();
        return s;
    }

    public void Stop()
    {
        try { listener.Close(); } catch (Exception) { }
    }

    void Loop()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); }
            catch (Exception) { return; }
            ThreadPool.QueueUserWorkItem(_ => Answer(ctx));
        }
    }

    void Answer(HttpListenerContext ctx)
    {
        try
        {
            string name = Path.GetFileName(ctx.Request.Url.AbsolutePath);
            List<KeyValuePair<string, string>> fields = ReadFields(ctx.Request);
            string reply = null;
            if (name == "GetTIME.php")
            {
                reply = "\uFEFFtime=" + DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            }
            else if (name == "GetMID.php")
            {
                reply = "\uFEFFMID=" + GetMID(Field(fields, "s_id"));
            }
            else if (name == "Info.php" || name == "Info_delay.php")
            {
                reply = Settings();
            }
            else if (name.EndsWith(".php", StringComparison.Ordinal))
            {
                WriteLog(name.Substring(0, name.Length - 4), fields);
                reply = "\uFEFFresult=1";
            }
            byte[] body = Encoding.UTF8.GetBytes(reply ?? "not found");
            ctx.Response.StatusCode = reply == null ? 404 : 200;
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }
        catch (Exception e)
        {
            try { ctx.Response.StatusCode = 500; } catch (Exception) { }
            Console.Error.WriteLine("GameServerStandIn: " + e.Message);
        }
        finally
        {
            try { ctx.Response.Close(); } catch (Exception) { }
        }
    }

    static List<KeyValuePair<string, string>> ReadFields(HttpListenerRequest req)
    {
        List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
        string raw = req.Url.Query.TrimStart('?');
        if (req.HasEntityBody)
        {
            using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8))
            {
                string body = r.ReadToEnd();
                raw = raw.Length == 0 ? body : raw + "&" + body;
            }
        }
        foreach (string pair in raw.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string k = eq < 0 ? pair : pair.Substring(0, eq);
            string v = eq < 0 ? string.Empty : pair.Substring(eq + 1);
            list.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(k), WebUtility.UrlDecode(v)));
        }
        return list;
    }

    static string Field(List<KeyValuePair<string, string>> fields, string key)
    {
        foreach (KeyValuePair<string, string> f in fields)
        {
            if (f.Key == key) return f.Value;
        }
        return string.Empty;
    }

    // mid.txt: one "s_id=MID" a line; a new id gets the next number.
    long GetMID(string id)
    {
        lock (fileLock)
        {
            string path = Path.Combine(dataDir, "mid.txt");
            long max = 100000;
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.LastIndexOf('=');
                    if (eq < 0 || !long.TryParse(line.Substring(eq + 1), out long mid)) continue;
                    if (line.Substring(0, eq) == id) return mid;
                    if (mid > max) max = mid;
                }
            }
            File.AppendAllText(path, id + "=" + (max + 1) + "\n");
            return max + 1;
        }
    }

    // The settings file is read at every request, so an edit shows at the next start of the game.
    string Settings()
    {
        StringBuilder sb = new StringBuilder();
        foreach (string raw in File.ReadAllLines(settingsFile, Encoding.UTF8))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal) || line.IndexOf('=') < 0) continue;
            int eq = line.IndexOf('=');
            if (sb.Length > 0) sb.Append('&');
            sb.Append(line.Substring(0, eq).Trim()).Append('=').Append(line.Substring(eq + 1).Trim());
        }
        return sb.ToString();
    }

    // <name>.log: one line a post, "<UTC time>\tkey=value&key=value" (line breaks in values as \n).
    void WriteLog(string name, List<KeyValuePair<string, string>> fields)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ")).Append('\t');
        for (int i = 0; i < fields.Count; i++)
        {
            if (i > 0) sb.Append('&');
            sb.Append(fields[i].Key).Append('=').Append(fields[i].Value.Replace("\r", "").Replace("\n", "\\n"));
        }
        lock (fileLock)
        {
            File.AppendAllText(Path.Combine(dataDir, name + ".log"), sb.ToString() + "\n");
        }
    }
}
