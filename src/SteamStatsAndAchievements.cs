using UnityEngine;
using Steamworks;

internal class SteamStatsAndAchievements : MonoBehaviour {
	
	private CGameID GameID;          // GameID for the current app
	private bool IsRequestingStats;
	private bool AreStatsValid;
	private bool AreStatsStored;
	
	// Simple helper class to make working with the achievement data easier.
	private class Achievement_t {
		public Achievement ID;
		public string Name;
		public string Description;
		public bool IsAchieved;
		
		public Achievement_t(Achievement achievementID, string name, string desc) {
			ID = achievementID;
			Name = name;
			Description = desc;
			IsAchieved = false;
		}
	}
	
	public enum Achievement: int {
		ACH_PART_1,
		ACH_PART_2,
		ACH_PART_3,	
		ACH_PART_4,
		ACH_PART_5,
		ACH_PART_6,
		ACH_PART_7,	
		ACH_PART_8,
		ACH_PART_9,
		ACH_PART_10,
		/// <summary>
		/// The spelling VEHILCE is used as the Steam API name, so renaming it breaks the match.
		/// </summary>
		ACH_VEHILCE,
		ACH_WHOLE_INTRO
	};
	
	
	/// <summary>
	/// Each entry's name must match its enum name, since lookups and Steam calls use ID.ToString().
	/// </summary>
	private Achievement_t[] Achievements = new Achievement_t[] {
		new Achievement_t(Achievement.ACH_PART_1, "ACH_PART_1", ""),
		new Achievement_t(Achievement.ACH_PART_2, "ACH_PART_2", ""),
		new Achievement_t(Achievement.ACH_PART_3, "ACH_PART_3", ""),
		new Achievement_t(Achievement.ACH_PART_4, "ACH_PART_4", ""),
		new Achievement_t(Achievement.ACH_PART_5, "ACH_PART_5", ""),
		new Achievement_t(Achievement.ACH_PART_6, "ACH_PART_6", ""),
		new Achievement_t(Achievement.ACH_PART_7, "ACH_PART_7", ""),
		new Achievement_t(Achievement.ACH_PART_8, "ACH_PART_8", ""),
		new Achievement_t(Achievement.ACH_PART_9, "ACH_PART_9", ""),
		new Achievement_t(Achievement.ACH_PART_10, "ACH_PART_10", ""),
		new Achievement_t(Achievement.ACH_VEHILCE, "ACH_VEHILCE", ""),
		new Achievement_t(Achievement.ACH_WHOLE_INTRO, "ACH_WHOLE_INTRO", "")
	};
	
	// Callbacks
	protected Callback<UserStatsReceived_t> UserStatsReceived;
	protected Callback<UserStatsStored_t> UserStatsStored;
	protected Callback<UserAchievementStored_t> UserAchievementStored;
	
	private void OnEnable() {
		if (!SteamManager.Initialized)
			return;

		// Cache the GameID for use in the Callbacks
		GameID = new CGameID(SteamUtils.GetAppID());
		
		UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
		UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
		UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
		
		// These need to be reset to get the stats upon an Assembly reload in the Editor.
		IsRequestingStats = false;
		AreStatsValid = false;
	}

	private void Update() {
		if (!SteamManager.Initialized)
			return;

		if (!IsRequestingStats) {			
			// Cannot be true after the check above, so this branch never runs.
			if (!SteamManager.Initialized) {
				IsRequestingStats = true;
				return;
			}
			
			bool bSuccess = SteamUserStats.RequestCurrentStats();

			// This function should only return false if we weren't logged in, and we already checked that.
			// But handle it being false again anyway, just ask again later.
			IsRequestingStats = bSuccess;
		}

		// Nothing is stored until Steam has returned current stats.
		if (!AreStatsValid)
			return;

		//Store stats in the Steam database if necessary
		if (AreStatsStored) {
			// already set any achievements in UnlockAchievement
			
			bool bSuccess = SteamUserStats.StoreStats();
			// If this failed, we never sent anything to the server, try
			// again later.
			AreStatsStored = !bSuccess;
		}
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: Unlock this achievement
	//-----------------------------------------------------------------------------
	public void UnlockAchievement(Achievement achievement) {
			for (int i = 0; i < Achievements.Length; i++)
			{
				if (Achievements[i].ID == achievement)
				{
					// Already achieved entries are skipped, so repeated unlocks never call Steam
					// again.
					if (Achievements[i].IsAchieved == false) 
					{
						Achievements[i].IsAchieved = true;
						
						// mark it down
						
						SteamUserStats.SetAchievement(achievement.ToString());
						
						
						// Store stats end of frame
						AreStatsStored = true;
					}
					
					// Stops at the first match; an unknown value changes nothing.
					break;
				}
			}
	}
	
	public void UnlockAchievement(string achievementName) {
		for (int i = 0; i < Achievements.Length; i++)
		{
			// Matches by enum name; a name not in the list is silently ignored.
			if (Achievements[i].ID.ToString() == achievementName)
			{
				if (Achievements[i].IsAchieved == false)
				{
					Achievements[i].IsAchieved = true;
					
					// mark it down
					
					SteamUserStats.SetAchievement(achievementName);
					
					
					// Store stats end of frame
					AreStatsStored = true;
				}
				
				break;
			}
		}
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: We have stats data from Steam. It is authoritative, so update
	//			our data with those results now.
	//-----------------------------------------------------------------------------
	void OnUserStatsReceived(UserStatsReceived_t pCallback) {
		if (!SteamManager.Initialized)
			return;
		
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)GameID == pCallback.m_nGameID) {
			if (EResult.k_EResultOK == pCallback.m_eResult) {
				AreStatsValid = true;
				
				// load achievements
				foreach (Achievement_t ach in Achievements) {
					// Steam's state overwrites the local IsAchieved, so unlocks made before this
					// arrives can be reset here.
					bool ret = SteamUserStats.GetAchievement(ach.ID.ToString(), out ach.IsAchieved);
					if (ret) {
						ach.Name = SteamUserStats.GetAchievementDisplayAttribute(ach.ID.ToString(), "name");
						ach.Description = SteamUserStats.GetAchievementDisplayAttribute(ach.ID.ToString(), "desc");
					}
					else {
						Debug.LogWarning("SteamUserStats.GetAchievement failed " +
							"for Achievement " + ach.ID + "\nIs it registered in the Steam Partner site?");
					}
				}
			}
			else {
				Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: Our stats data was stored!
	//-----------------------------------------------------------------------------
	void OnUserStatsStored(UserStatsStored_t pCallback) {
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)GameID == pCallback.m_nGameID) {
			if (EResult.k_EResultOK == pCallback.m_eResult) {
			}
			else if (EResult.k_EResultInvalidParam == pCallback.m_eResult) {
				// One or more stats we set broke a constraint. They've been reverted,
				// and we should re-iterate the values now to keep in sync.
				Debug.Log("StoreStats - some failed to validate");
				// Fake up a callback here so that we re-load the values.
				UserStatsReceived_t callback = new UserStatsReceived_t();
				callback.m_eResult = EResult.k_EResultOK;
				callback.m_nGameID = (ulong)GameID;
				OnUserStatsReceived(callback);
			}
			else {
				Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: An achievement was stored
	//-----------------------------------------------------------------------------
	void OnAchievementStored(UserAchievementStored_t pCallback) {
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)GameID == pCallback.m_nGameID) {
		}
	}
}
