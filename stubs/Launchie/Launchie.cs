// Stand-in for the Launchie update client. Server layout: <url>/version.txt (version text), <url>/notes.txt, <url>/patch.zip.
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading;
using UnityEngine;

namespace Launchie
{
    public delegate void OnError(Exception ex);
    public delegate void OnDone();
    public delegate void OnProgress(double progress);

    // Check, notes and extraction block (the caller runs them on a worker thread); Download runs on its own thread. Progress in percent.
    public class Launchie
    {
        public bool debug;
        string url, version, available, notes, zip;
        double size = -1;
        OnError onError;
        OnDone onDone;
        OnProgress onProgress;

        public Launchie(string url, string version)
        {
            this.url = url.TrimEnd('/');
            this.version = version;
        }
        public void setOnError(OnError callback) { onError = callback; }
        public void setOnDone(OnDone callback) { onDone = callback; }
        public void setOnProgress(OnProgress callback) { onProgress = callback; }

        // 1: another version is available, 0: up to date, -1: error.
        public int Check()
        {
            try
            {
                available = WWW.http.GetStringAsync(url + "/version.txt").Result.Trim();
                return available == version ? 0 : 1;
            }
            catch (Exception e) { Fail(e); return -1; }
        }
        public string getAvailableVersion() { return available; }

        public void DownloadReleaseNotes()
        {
            try { notes = WWW.http.GetStringAsync(url + "/notes.txt").Result; }
            catch (Exception e) { Fail(e); return; }
            Done();
        }
        public string getReleaseNotes() { return notes; }

        // Bytes of the patch (a HEAD request until it is downloaded).
        public double getSize()
        {
            if (size < 0)
            {
                try
                {
                    HttpResponseMessage r = WWW.http.Send(new HttpRequestMessage(HttpMethod.Head, url + "/patch.zip"));
                    r.EnsureSuccessStatusCode();
                    size = r.Content.Headers.ContentLength ?? 0;
                }
                catch (Exception e) { Fail(e); return 0; }
            }
            return size;
        }

        public void Download() { new Thread(Fetch) { IsBackground = true }.Start(); }

        void Fetch()
        {
            try
            {
                string dir = Path.Combine(Path.GetTempPath(), "launchie-" + Environment.ProcessId);
                Directory.CreateDirectory(dir);
                zip = Path.Combine(dir, "patch.zip");
                using (HttpResponseMessage r = WWW.http.Send(new HttpRequestMessage(HttpMethod.Get, url + "/patch.zip"), HttpCompletionOption.ResponseHeadersRead))
                using (Stream src = r.EnsureSuccessStatusCode().Content.ReadAsStream())
                using (FileStream dst = File.Create(zip))
                {
                    double total = r.Content.Headers.ContentLength ?? 0, done = 0;
                    byte[] buf = new byte[65536];
                    int n;
                    while ((n = src.Read(buf, 0, buf.Length)) > 0)
                    {
                        dst.Write(buf, 0, n);
                        done += n;
                        if (done < total) Progress(done * 100 / total);
                    }
                    size = done;
                }
            }
            catch (Exception e) { Fail(e); return; }
            Progress(100);
            Done();
        }

        // Unpacks the patch into <persistentDataPath>/update.
        public void Extract()
        {
            try { ZipFile.ExtractToDirectory(zip, Path.Combine(Application.persistentDataPath, "update"), true); }
            catch (Exception e) { Fail(e); return; }
            Progress(100);
            Done();
        }

        // Drops the downloaded patch.
        public void Finish()
        {
            if (zip != null && File.Exists(zip)) File.Delete(zip);
        }

        void Fail(Exception e) { if (onError != null) onError(e); }
        void Done() { if (onDone != null) onDone(); }
        void Progress(double p) { if (onProgress != null) onProgress(p); }
    }
}
