// Stand-in for the game's servers: activation (refuses every code), the log and error uploads (kept in FOLDER/log.txt and
// FOLDER/error.txt) and the files fetched by GET (update check, update text, Launchie's version.txt, notes.txt, patch.zip).
// dotnet run --project stubs/Server -- FOLDER [PORT]
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public static class StandInServer
{
    public static int Main(string[] args)
    {
        int port = args.Length > 1 ? int.Parse(args[1]) : 8765;
        Start(args[0], port);
        Console.WriteLine("serving " + Path.GetFullPath(args[0]) + " on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    // Listens on 127.0.0.1:port and answers on a background thread until the listener is closed.
    public static HttpListener Start(string folder, int port)
    {
        Directory.CreateDirectory(folder);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() => {
            while (true)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); } catch { return; }
                Answer(c, folder);
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    // POST /activate: INVALID; POST /log, /error: the l field appended to the folder's file, answered with the u field or a
    // new id; GET: the folder's file of that path; anything else 404.
    static void Answer(HttpListenerContext c, string folder)
    {
        string path = c.Request.Url.AbsolutePath, file = Path.Combine(folder, path.TrimStart('/'));
        byte[] body = new byte[0];
        if (c.Request.HttpMethod == "POST" && (path == "/activate" || path == "/log" || path == "/error"))
        {
            NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd());
            string answer = "INVALID";
            if (path != "/activate")
            {
                File.AppendAllText(file + ".txt", form["l"]);
                answer = form["u"] ?? Guid.NewGuid().ToString("N");
            }
            body = Encoding.UTF8.GetBytes(answer);
        }
        else if (c.Request.HttpMethod != "POST" && File.Exists(file)) body = File.ReadAllBytes(file);
        else c.Response.StatusCode = 404;
        c.Response.ContentLength64 = body.Length;
        if (c.Request.HttpMethod != "HEAD") c.Response.OutputStream.Write(body, 0, body.Length);
        c.Response.Close();
    }
}
