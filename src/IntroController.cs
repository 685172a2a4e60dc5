/*
 * Plays the startup intro and then switches to the menu scene. Start checks that Steam is
 * initialized, logs the Steam ID and picks Polish or English from the Steam language. SecondFrame
 * loads the game, starts the language's logo film and audio, and schedules the intro achievement.
 * OnGUI draws whichever film is playing and ends the intro when the audio stops. Update starts the
 * chapter 01 film after the logos and lets the player skip. The lockUpdate flag keeps OnGUI and
 * Update idle until playback starts, and again after the intro ends.
 */
using UnityEngine;
using Steamworks;
using System.Collections;
using System.Collections.Generic;

/// <summary> 
/// KONTROLER INTRO 
/// </summary>
public class IntroController : MonoBehaviour
{
	//MOVIES//////////////////////////////////////////////////////////////////////////////
	public MovieTexture logoPL; //logo studia po polsku
	public MovieTexture logoEN; //logo studia po angielsku
	public MovieTexture logoCSB; //logo studia po srodkowowschodnioazjatyku

	public MovieTexture mt_ch01; //chapter 01 movie
	public MovieTexture mt_ch2; //chapter 2 movie

	public AudioSource audioPL;
	public AudioSource audioPL_ch2;
	public AudioSource audioEN;
	public AudioSource audioCSB;

	private float timeFromStart;
	////////////////////////////////////////////////////////////////////////////////////
	private bool one; //zmienna sterujaca odtwarzaniem drugiego filmu
	private bool lockUpdate = true;

	private SteamStatsAndAchievements achiki;
	
	void Awake()
	{
		// Settings are read in Awake so they are in place before Start chooses the language and
		// SecondFrame loads the game.
		GameStatic.LoadSettingsFromFile();
	}

	void Start()
	{
		// Without Steam the application asks to quit, but SecondFrame is still started on this
		// path and the language is left as it was.
		if( !SteamManager.Initialized )
		{
			Application.Quit();
		}
		else
		{
			/////////////////////////////////
			// send steamid to statistics //
			StatisticsManager.SaveAction("steam", "steamId", Steamworks.SteamUser.GetSteamID().ToString());
			/////////////////////////////////

			if( SteamApps.GetCurrentGameLanguage() == "polish" )
				GameStatic.language = Lang.PL;
			else
				GameStatic.language = Lang.EN;
		}

		StartCoroutine("SecondFrame");
	}

	/// <summary>
	/// Waits one frame before loading game data. lockUpdate stays true until film and audio have
	/// started; otherwise OnGUI would see silent audio and leave the scene at once.
	/// </summary>
	IEnumerator SecondFrame()
	{
		yield return null;
		
		GameStatic.loadGame();
		
		timeFromStart = Time.realtimeSinceStartup;

		if(GameStatic.language == Lang.PL)
		{
			yield return null;
			// With productSign "C" the chapter 2 film and its audio play instead of the logo.
			if( GameStatic.productSign != "C" )
			{
				logoPL.Play ();
				audioPL.Play ();
				// The delay is the clip length minus one second, so a 12 s clip unlocks the
				// achievement after about 11 s, just before the audio ends.
				StartCoroutine(GiveAchievement(audioPL.clip.length - 1f));
			}
			else
			{
				mt_ch2.Play();
				audioPL_ch2.Play();
				StartCoroutine(GiveAchievement(audioPL.clip.length - 1f));
			}
		}
		else if(GameStatic.language == Lang.EN)
		{
			logoEN.Play();
			audioEN.Play();
			StartCoroutine(GiveAchievement(audioEN.clip.length - 1f));
		}
		else if(GameStatic.language == Lang.PK)
		{
			logoCSB.Play();
			audioCSB.Play();
			StartCoroutine(GiveAchievement(audioCSB.clip.length - 1f));
		}

		Application.RegisterLogCallback( StatisticsManager.HandleLog );

		lockUpdate = false;
	}

	void OnGUI()
	{
		if( lockUpdate )
			return;

		if(GameStatic.language == Lang.PL)
		{
			// The chapter films take priority over the logo when both report playing.
			if(mt_ch2.isPlaying)
				GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), mt_ch2, ScaleMode.ScaleToFit);
			else if(mt_ch01.isPlaying)
				GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), mt_ch01, ScaleMode.ScaleToFit);
			else if(logoPL.isPlaying)
				GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), logoPL, ScaleMode.ScaleToFit);

			// The intro ends when the audio stops, not the film. Both Polish tracks must be
			// silent, because either one may be playing. lockUpdate is set first so the "start"
			// statistic, the seconds since SecondFrame began, and the scene change happen once.
			if(!audioPL.isPlaying && !audioPL_ch2.isPlaying)
			{
				lockUpdate = true;
				StatisticsManager.SaveAction("start", string.Empty, (Time.realtimeSinceStartup - timeFromStart).ToString() );
				GameStatic.changeScene(GameStatic.SceneMenu); //CzyÅ›cimy scenÄ™
			}
		}
		else if(GameStatic.language == Lang.EN)
		{
			if(mt_ch01.isPlaying)
				GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), mt_ch01, ScaleMode.ScaleToFit);
			else if(logoEN.isPlaying)
				GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), logoEN, ScaleMode.ScaleToFit);

			if(!audioEN.isPlaying)
			{
				lockUpdate = true;
				StatisticsManager.SaveAction("start", string.Empty, (Time.realtimeSinceStartup - timeFromStart).ToString() );
				GameStatic.changeScene(GameStatic.SceneMenu); //CzyÅ›cimy scenÄ™
			}
		}
		else if(GameStatic.language == Lang.PK)
		{
			if(mt_ch01.isPlaying)
				GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), mt_ch01, ScaleMode.ScaleToFit);
			else if(logoCSB.isPlaying)
				GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), logoCSB, ScaleMode.ScaleToFit);

			if(!audioCSB.isPlaying)
			{
				lockUpdate = true;
				StatisticsManager.SaveAction("start", string.Empty, (Time.realtimeSinceStartup - timeFromStart).ToString() );
				GameStatic.changeScene(GameStatic.SceneMenu); //CzyÅ›cimy scenÄ™
			}
		}
	}

	void Update()
	{
		// The lookup repeats every frame until it succeeds, even while locked, so GiveAchievement
		// has the object when its wait ends.
		if( achiki == null )
			achiki = FindObjectOfType<SteamStatsAndAchievements>();

		if( lockUpdate )
			return;

		// one makes the chapter 01 film start only once, after all three logos stop. With
		// productSign "C" logoPL never plays, so this starts at once and OnGUI draws mt_ch2 over
		// it.
		if(!logoPL.isPlaying && !logoEN.isPlaying && !logoCSB.isPlaying && !one)
		{
			one = true;
			mt_ch01.Play();
		}
		
		// These are held-state checks, so holding a key also skips. lockUpdate is set first so the
		// skip runs only once.
		if( Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space)  || Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Return) )
		{
			lockUpdate = true;
			StatisticsManager.SaveAction("start", string.Empty, (Time.realtimeSinceStartup - timeFromStart).ToString() );
			GameStatic.changeScene(GameStatic.SceneMenu);
			StopCoroutine("GiveAchievement");
		}
	}

	// give achievement ACH_WHOLE_INTRO with delay
	private IEnumerator GiveAchievement(float time)
	{
		// The extra frame comes before the timed wait. If no achievement object was found, an
		// error is logged instead of unlocking.
		yield return null;
		yield return new WaitForSeconds( time );
		if( achiki != null )
			achiki.UnlockAchievement(SteamStatsAndAchievements.Achievement.ACH_WHOLE_INTRO);
		else
			Debug.LogError("ACH_WHOLE_INTRO");
	}
}
