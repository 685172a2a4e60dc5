/*
 * Records timestamped actions and Unity log messages in text files under
 * Application.persistentDataPath and uploads them as form posts. SaveAction appends to log.txt and
 * starts SendLog unless a send is already running, while HandleLog appends each new distinct
 * message to error.txt and starts SendError every time. The coroutines run on a MonoBehaviour
 * attached to a GameObject that is created on demand and kept across scene loads. After a
 * successful post, the server's reply becomes the unique log ID if none was set, and the sent data
 * is removed from its file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StatisticsManager 
{
	/// <summary>
	/// Hosts the upload coroutines; it is created on first use because this class is not a
	/// component itself.
	/// </summary>
	static public MonoBehaviour dummy;
	/// <summary>
	/// Set to true just before a SendLog request and cleared when the request finishes, even if it
	/// failed, so a failed send is retried on the next AddToFile.
	/// </summary>
	static private bool logSending = false;
	
    /// <summary>
    /// Holds every distinct log entry seen in this run, so HandleLog can skip repeats; it lives
    /// only in memory.
    /// </summary>
    static public List<string> prevError = new List<string>();
	static public void SaveAction( string category, string action, string param )
	{
		string line = GetTimestamp();

		// The line has the form timestamp|category|action|param and ends with a newline.
		line += "|" + category + "|" + action + "|" + param +"\n";

		AddToFile(line);
	}

	static public void AddToFile (string line)
	{
		System.IO.File.AppendAllText(Application.persistentDataPath + "/log.txt", line);

		if(dummy == null)
		{
			GameObject gameObject = new GameObject();
			Object.DontDestroyOnLoad( gameObject );
			dummy = gameObject.AddComponent<MonoBehaviour>();
			logSending = false;
		}

		if(!logSending)
			dummy.StartCoroutine(SendLog());
	}

	public static IEnumerator SendLog()
	{
		WWWForm form = new WWWForm();
		
		string versionMarker = string.Empty;
		if ( GameStatic.buildOnlineStoreLite )
			versionMarker = "l";
		else if ( GameStatic.buildOnlineStorePro )
			versionMarker = "p";
		// The s marker is checked last, so it overrides l or p.
		if(GameStatic.versionSteam)
			versionMarker = "s";
		
		
		// The field is the first character of the platform name in upper case, followed by the
		// sign, language, version and marker.
		form.AddField("v", GameStatic.productPlatform.ToString()[0].ToString().ToUpper() + GameStatic.productSign  + GameStatic.language.ToString() + GameStatic.productVersion + versionMarker);
		// This snapshot is taken before the post, and its length later decides how much of the
		// file counts as sent.
		string sentLog = System.IO.File.ReadAllText(Application.persistentDataPath + "/log.txt");
		form.AddField("l", sentLog);
		if(GameStatic.fullGame && PlayerPrefs.HasKey("gameID")){
			
			string reg = GameStatic.Decrypt(PlayerPrefs.GetString("gameID"));
			// Only the part of the decrypted gameID before the first ~ is hashed.
			string[] info = reg.Split("~"[0]);
			
			string md5 = GameStatic.MD5Sum(info[0]);
			
			form.AddField("h", md5);	
		}

		if(!GameStatic.uniqueLogID.Equals(string.Empty)) {
			form.AddField("u", GameStatic.uniqueLogID);
		}
		
		logSending = true;
		WWW request = new WWW(GameStatic.logURL, form );
		yield return request;
		logSending = false;
		
		if(string.IsNullOrEmpty(request.error)) 
		{
			//if ID not set
			if(GameStatic.uniqueLogID.Equals(string.Empty)) 
			{
				GameStatic.uniqueLogID=request.text;
				PlayerPrefs.SetString("uniqueLogID",request.text); 
			}
			// sent part of the file removed, lines added meanwhile are sent next
			string current = System.IO.File.ReadAllText(Application.persistentDataPath + "/log.txt");
			// For example, if 120 characters were sent and the file now holds 150, the last 30 are
			// kept and sent at once.
			if(current.Length > sentLog.Length)
			{
				System.IO.File.WriteAllText(Application.persistentDataPath + "/log.txt", current.Substring(sentLog.Length));
				dummy.StartCoroutine(SendLog());
			}
			else
				System.IO.File.Delete(Application.persistentDataPath + "/log.txt");
		}
	}
	
	public static IEnumerator SendError()
	{
		WWWForm form = new WWWForm();
		
		form.AddField("v", GameStatic.productPlatform.ToString()[0].ToString().ToUpper() + GameStatic.productSign + GameStatic.language.ToString() + GameStatic.productVersion );
		
		form.AddField("l", System.IO.File.ReadAllText(Application.persistentDataPath + "/error.txt"));
		
		if(GameStatic.fullGame && PlayerPrefs.HasKey("gameID")){
			
			string reg = GameStatic.Decrypt(PlayerPrefs.GetString("gameID"));
			string[] info = reg.Split("~"[0]);
			
			string md5 = GameStatic.MD5Sum(info[0]);
		
			
			form.AddField("h", md5);
		}
		
		if(!GameStatic.uniqueLogID.Equals(string.Empty)) {
			form.AddField("u", GameStatic.uniqueLogID);
		}
			
		WWW request = new WWW(GameStatic.errorURL, form );
		yield return request;
		
		if(string.IsNullOrEmpty(request.error)) 
		{
			//if ID not set
			if(GameStatic.uniqueLogID.Equals(string.Empty)) 
			{
				GameStatic.uniqueLogID=request.text;
				PlayerPrefs.SetString("uniqueLogID",request.text); 
			}
			// file sent, delete it
			System.IO.File.Delete(Application.persistentDataPath + "/error.txt");
		}
	}

	public static string GetTimestamp()
	{
		// Local time on a 24-hour clock, to the second.
		return System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
	}
	
	public static void HandleLog(string log, string stackTrace, LogType type)
	{
		// Repeats are matched on scene, type, message and stack trace but not on time, so the same
		// message logged later is dropped.
		string tmp = Application.loadedLevelName + "|" + type.ToString() + "|" + log + "|" + stackTrace;
		if(prevError.Contains(tmp)) return;
		prevError.Add(tmp);
		
	    // Each entry is closed by a line holding |-|-|.
	    System.IO.File.AppendAllText(Application.persistentDataPath + "/error.txt",
		                             GetTimestamp() + "|" + Application.loadedLevelName 	+ "|" + type.ToString() 
									 + "|" + log + "|" + stackTrace + "\n|-|-|\n");
		
		if(dummy == null)
		{
			GameObject gameObject = new GameObject();
			Object.DontDestroyOnLoad( gameObject );
			dummy = gameObject.AddComponent<MonoBehaviour>();
		}
		
		
		// SendLog's in-flight guard does not apply here: every new entry starts its own upload of
		// the whole error.txt.
		dummy.StartCoroutine(SendError());
	}
}
