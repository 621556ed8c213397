// Stand-in for the game's server (which can't be had here): serves the hint texts and takes stage clears.
using System.Net;
using System.Text;

if (args.Length < 2)
{
    Console.Error.WriteLine("usage: GameServer PORT DATA_DIR");
    return 1;
}
string prefix = "http://127.0.0.1:" + args[0] + "/";
string dataDir = args[1];

var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine("server: listening on " + prefix);
Console.Out.Flush();

while (true)
{
    HttpListenerContext ctx = listener.GetContext();
    HttpListenerRequest req = ctx.Request;
    HttpListenerResponse res = ctx.Response;
    int status = 404;
    string body = "not found";
    string path = req.Url.AbsolutePath;

    if (req.HttpMethod == "GET" && path == "/")
    {
        string stage = req.QueryString["stage"];
        string type = req.QueryString["type"];
        if (IsPlain(stage) && IsPlain(type))
        {
            string file = Path.Combine(dataDir, stage + "_" + type + ".txt");
            if (File.Exists(file))
            {
                status = 200;
                body = File.ReadAllText(file, Encoding.UTF8);
            }
        }
    }
    else if (req.HttpMethod == "POST" && path == "/clear")
    {
        string posted;
        using (var reader = new StreamReader(req.InputStream, Encoding.UTF8))
            posted = reader.ReadToEnd();
        var fields = posted.Split('&', StringSplitOptions.RemoveEmptyEntries)
            .Select(f => string.Join("=", f.Split('=').Select(WebUtility.UrlDecode)));
        Console.WriteLine("clear: " + string.Join("&", fields));
        Console.Out.Flush();
        status = 200;
        body = "ok";
    }

    byte[] bytes = Encoding.UTF8.GetBytes(body);
    res.StatusCode = status;
    res.ContentType = "text/plain; charset=utf-8";
    res.ContentLength64 = bytes.Length;
    res.OutputStream.Write(bytes, 0, bytes.Length);
    res.Close();
}

// Only letters and digits, so a query can't reach outside DATA_DIR.
static bool IsPlain(string s) => !string.IsNullOrEmpty(s) && s.All(char.IsAsciiLetterOrDigit);
