// A loopback HTTP server for tests that play the game's servers (activation, update check, patcher, statistics).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

// Serves fixed bodies by path on 127.0.0.1 (404 for others) and records "METHOD path body".
public class Server : IDisposable
{
	HttpListener listener = new HttpListener();
	public string url;
	public ConcurrentDictionary<string, byte[]> files = new ConcurrentDictionary<string, byte[]>();
	public ConcurrentQueue<string> requests = new ConcurrentQueue<string>();

	public Server()
	{
		url = "http://127.0.0.1:" + Kit.FreePort();
		listener.Prefixes.Add(url + "/");
		listener.Start();
		Task.Run(() => {
			while (true) {
				HttpListenerContext c;
				try { c = listener.GetContext(); } catch { return; }
				string path = c.Request.Url.AbsolutePath;
				requests.Enqueue(c.Request.HttpMethod + " " + path + " " + WebUtility.UrlDecode(new StreamReader(c.Request.InputStream).ReadToEnd()));
				byte[] body;
				if (!files.TryGetValue(path, out body)) { c.Response.StatusCode = 404; body = new byte[0]; }
				c.Response.ContentLength64 = body.Length;
				if (c.Request.HttpMethod != "HEAD") c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		});
	}

	public void Text(string path, string text) { files[path] = Encoding.UTF8.GetBytes(text); }
	public void Dispose() { listener.Close(); }
}
