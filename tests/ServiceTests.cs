using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Activation, update check, patcher, statistics: the servers are played by a loopback listener.
public class ServiceTests
{
	// Serves fixed bodies by path on 127.0.0.1 (404 for others) and records "METHOD path body".
	class Server : IDisposable
	{
		HttpListener listener = new HttpListener();
		public string url;
		public ConcurrentDictionary<string, byte[]> files = new ConcurrentDictionary<string, byte[]>();
		public ConcurrentQueue<string> requests = new ConcurrentQueue<string>();

		public Server()
		{
			url = "http://127.0.0.1:" + FreePort();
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

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	static string Fresh()
	{
		Engine.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "lab-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("LAB_DATA", dir);
		GameStatic.LoadSettingsFromFile();
		GameStatic.loadGame();
		GameStatic.fullGame = false;
		return dir;
	}

	// Runs frames until the condition holds, at most 10 s of real time.
	static bool Until(Func<bool> done)
	{
		Stopwatch sw = Stopwatch.StartNew();
		while (!done() && sw.ElapsedMilliseconds < 10000) { Engine.Frame(); Thread.Sleep(1); }
		return done();
	}

	static T Field<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	// J25: the patcher, through the update client.
	[Fact]
	public void UpdateLogicFindsAVersionAndInstallsThePatch()
	{
		string dir = Fresh();
		using (Server s = new Server()) {
			GameStatic.updateURL = s.url + "/update";
			GameStatic.productVersion = "1.0";
			s.Text("/update/version.txt", "1.1\n");
			s.Text("/update/notes.txt", "Fixed the burette.");
			MemoryStream zip = new MemoryStream();
			using (ZipArchive a = new ZipArchive(zip, ZipArchiveMode.Create, true))
			using (StreamWriter w = new StreamWriter(a.CreateEntry("data/readme.txt").Open()))
				w.Write("patched");
			s.files["/update/patch.zip"] = zip.ToArray();

			UpdateLogic u = new GameObject("update").AddComponent<UpdateLogic>();
			u.checkForUpdate();
			Assert.True(Until(() => Field<bool>(u, "updateInfo") || Field<bool>(u, "errorAppear")));
			Assert.False(Field<bool>(u, "errorAppear"));
			Assert.Equal("1.1", Field<string>(u, "updateVersion"));
			Assert.Equal("Fixed the burette.", Field<string>(u, "updateReleaseNotes"));
			Assert.Equal(string.Format("{0:0.00}B", (double)zip.Length), Field<string>(u, "updateSize"));

			u.DownloadPatch();
			Assert.True(Until(() => Field<bool>(u, "updateDone") || Field<bool>(u, "errorAppear")));
			Assert.False(Field<bool>(u, "errorAppear"));
			Assert.Equal(100f, Field<float>(u, "updateExtractProgress"));
			Assert.Equal("patched", File.ReadAllText(Path.Combine(dir, "update", "data", "readme.txt")));

			s.Text("/update/version.txt", "1.0");
			u = new GameObject("update").AddComponent<UpdateLogic>();
			u.checkForUpdate();
			Assert.True(Until(() => Field<bool>(u, "updateUnavailable")));
		}
	}

	// J32: actions and errors are posted with the version tag; the log id is kept; sent files are cleared.
	[Fact]
	public void LoggedActionsAndErrorsReachTheServer()
	{
		string dir = Fresh();
		using (Server s = new Server()) {
			GameStatic.logURL = s.url + "/log";
			GameStatic.errorURL = s.url + "/error";
			GameStatic.uniqueLogID = string.Empty;
			s.Text("/log", "id42");
			string log = Path.Combine(dir, "log.txt"), error = Path.Combine(dir, "error.txt");

			StatisticsManager.SaveAction("gallery", "start", "");
			Assert.True(File.Exists(log));
			Assert.True(Until(() => !File.Exists(log)));
			string post;
			Assert.True(s.requests.TryDequeue(out post));
			Assert.StartsWith("POST /log v=LEN1.0&l=", post);
			Assert.Contains("|gallery|start|", post);
			Assert.Equal("id42", GameStatic.uniqueLogID);
			Assert.Equal("id42", PlayerPrefs.GetString("uniqueLogID"));

			s.Text("/error", "");
			Application.RegisterLogCallback(StatisticsManager.HandleLog);
			Engine.Output = line => { };
			UnityEngine.Debug.LogError("burette " + Guid.NewGuid());
			Engine.Output = Console.WriteLine;
			Assert.True(File.Exists(error));
			Assert.True(Until(() => !File.Exists(error)));
			Assert.True(s.requests.TryDequeue(out post));
			Assert.StartsWith("POST /error v=LEN1.0&l=", post);
			Assert.Contains("|Error|burette ", post);
			Assert.EndsWith("&u=id42", post);

			s.files.TryRemove("/log", out _);
			StatisticsManager.SaveAction("quit", "", "");
			Assert.True(Until(() => s.requests.Count > 0));
			Engine.Run(1f);
			Assert.True(File.Exists(log));
		}
	}
}
