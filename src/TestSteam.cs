/*
 * Logs at start whether SteamManager is initialized, and draws a debug button that unlocks
 * ACH_PART_4 through a SteamStatsAndAchievements on the same object, if one is present.
 */
using UnityEngine;

public class TestSteam : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Debug.Log("SteamManager.Initialized: "+SteamManager.Initialized);
	}
	
	void OnGUI()
	{
		if (GUI.Button(new Rect(10, 100, 200, 50), "UNLOCK ACHIEVEMENT"))
		{
			
			SteamStatsAndAchievements tmp = GetComponent<SteamStatsAndAchievements>();
			if (tmp != null) tmp.UnlockAchievement(SteamStatsAndAchievements.Achievement.ACH_PART_4);
		}
	}
}
