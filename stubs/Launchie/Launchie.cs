// Owner: Launchie auto-update client (namespace Launchie) and related namespaces imported with `using` only.
using System;

namespace Launchie
{
    public delegate void OnError(Exception ex);
    public delegate void OnDone();
    public delegate void OnProgress(double progress);
    public class Launchie
    {
        public bool debug;
        public Launchie(string url, string version) { }
        public void setOnError(OnError callback) { }
        public void setOnDone(OnDone callback) { }
        public void setOnProgress(OnProgress callback) { }
        public int Check() { throw null; }
        public void DownloadReleaseNotes() { }
        public string getAvailableVersion() { throw null; }
        public double getSize() { throw null; }
        public string getReleaseNotes() { throw null; }
        public void Download() { }
        public void Extract() { }
        public void Finish() { }
    }
}


