/*
 * Checks for and installs a game update with Launchie, publishing results as strings, floats and
 * bool flags for other code to poll. checkForUpdate starts a worker thread that calls Check: a
 * result of 1 loads the release notes, and 0 sets updateUnavailable. DownloadPatch then chains
 * download and extraction by swapping the OnProgress and OnDone callbacks, ending with Finish and
 * updateDone. A reported error only sets errorAppear.
 */
using UnityEngine;
using System;
using System.Threading;

public class UpdateLogic : MonoBehaviour
{
	private double _progress;
	private Launchie.Launchie _l;
  	private Menu menu;
	private string releaseNotes = string.Empty;
	private Exception errorException;
	ManualResetEvent errorEvent = new ManualResetEvent(false);
	
	bool canStart = false;
	bool updateInfo = false;
	bool updateDownload = false;
	bool updateExtract = false;
	bool updateDone = false;
	bool errorAppear = false;
	bool updateUnavailable = false;
	
	string updateVersion;
	string updateSize;
	string updateReleaseNotes;
	string updateSpeed;
	string updateDownloadedSize;
	
	float updateDownloadProgress;
	float updateExtractProgress;

	double last_time_progress = 0;
	DateTime last_time_speed_check = DateTime.Now;
	string speed;

	void Update ()
	{
	}

	public void checkForUpdate (){
		menu = FindObjectOfType(typeof(Menu)) as Menu;
		// In the Editor the check still runs; a warning is the only difference.
		if(Application.isEditor){
			Debug.LogWarning("Update won't work in Editor");
		}
		
		Thread t = new Thread(Asyncwork);
		t.Start();
	}

	void Asyncwork ()
	{
		_l = new Launchie.Launchie (GameStatic.updateURL, GameStatic.productVersion);
		_l.debug = false;
		_l.setOnError (new Launchie.OnError (OnError));
		int result = _l.Check ();
		if (result == 1) {
			canStart = true;
			_l.setOnDone (new Launchie.OnDone (DownloadReleaseNotesDone));
			_l.DownloadReleaseNotes ();
		} else if (result == 0) {
			updateUnavailable = true;
		}
	}

	void DownloadReleaseNotesDone ()
	{
		updateVersion = _l.getAvailableVersion ();
		updateSize = FormatSize (_l.getSize ());
		updateReleaseNotes = _l.getReleaseNotes ();
		updateInfo = true;
	}

	public void DownloadPatch ()
	{
		_l.setOnProgress (new Launchie.OnProgress (DownloadPatchProgress));
		_l.setOnDone (new Launchie.OnDone (DownloadPatchDone));
		_l.Download ();
	}

	string FormatSize (double size)
	{
		string sign = "B";
		// Switches to the next unit above 921 rather than at a full 1024; for example, 1,000,000
		// bytes becomes 976.56 KB and then 0.95 MB, shown as "0.95MB".
		if (size > 921) {
			sign = "KB";
			size /= 1024;
		}
		if (size > 921) {
			sign = "MB";
			size /= 1024;
		}
		if (size > 921) {
			sign = "GB";
			size /= 1024;
		}

		return String.Format ("{0:0.00}", Math.Round (size, 2)) + sign;
	}

	private void DownloadPatchDone ()
	{
		_progress = 0;
		// The callbacks are swapped before Extract, so its progress and completion go to the
		// extraction handlers.
		_l.setOnProgress (new Launchie.OnProgress (ExtractProgress));
		_l.setOnDone (new Launchie.OnDone (ExtractDone));
		_l.Extract ();
	}

	private void DownloadPatchProgress (double progress)
	{
		double now = (DateTime.Now - last_time_speed_check).TotalMilliseconds;
		// Calls that come within 100 ms of the last check are dropped entirely, so each speed
		// figure covers at least 100 ms.
		if (now > 100) {
			last_time_speed_check = DateTime.Now;
			// progress is a percentage. With 10,485,760 bytes, a step from 10 to 11 in 200 ms is
			// 104,857.6 bytes; multiplied by 1000 / 200 that gives 524,288 B/s, shown as
			// "512.00KB/s".
			speed = FormatSize ((progress - last_time_progress) / 100 * _l.getSize () * 1000 / now) + "/s";
			last_time_progress = progress;
			updateSpeed = speed;
			updateDownloadedSize = FormatSize (_l.getSize () * (progress / 100));
			updateSize = FormatSize (_l.getSize ());
			updateDownloadProgress = (float)progress;
			updateDownload = true;
		}
	}

	

	void ExtractProgress (double progress)
	{
		updateExtractProgress = (float)progress;
		updateExtract = true;
	}


	void ExtractDone ()
	{
		_l.Finish ();
		updateDone = true;
	}

	void OnError (Exception ex)
	{
		errorAppear = true;
	}
}
