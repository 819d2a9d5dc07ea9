using UnityEngine;
using System;

namespace com.norlefen
{
/// <summary>
/// Keeps achievement unlocks in PlayerPrefs and the game service in agreement in both directions.
/// </summary>
public class AchievementsHandler : MonoBehaviour {
	/// <summary>
	/// The instance.
	/// </summary>
	public static AchievementsHandler instance;
	/// <summary>
	/// The X_ ID.
	/// </summary>
	private  const string ACHIEVEMENT_1_ID = "Starter"; 
	/// <summary>
	/// The X_ ID.
	/// </summary>
	private  const string ACHIEVEMENT_2_ID = "Just like that"; 
	/// <summary>
	/// The X_ ID.
	/// </summary>
	private  const string ACHIEVEMENT_3_ID = "Hobby"; 
	/// <summary>
	/// The X_ ID.
	/// </summary>
	private  const string ACHIEVEMENT_4_ID = "Pro"; 
	/// <summary>
	/// The X_ ID.
	/// </summary>
	private  const string ACHIEVEMENT_5_ID = "Mr. Death"; 
	/// <summary>
	/// The X_ ID.
	/// </summary>
	private  const string ACHIEVEMENT_6_ID = "On time"; 
	/// <summary>
	/// The X_ ID.
	/// </summary>
	private  const string ACHIEVEMENT_7_ID = "Miracle!"; 
	/// <summary>
	/// The X_ ID.
	/// </summary>
	private  const string ACHIEVEMENT_8_ID = "Multi Star"; 
	/// <summary>
	/// The X_ ID.
	/// </summary>
	private  const string ACHIEVEMENT_9_ID = "Don’t touch!"; 
	/// <summary>
	/// The X_ ID.
	/// </summary>
	private  const string ACHIEVEMENT_10_ID = "Greatest Stunt"; 

	/// <summary>
	/// The achivements.
	/// </summary>
	private eAchievements[] achivements;

	/// <summary>
	/// The achivement I ds.
	/// </summary>
	private string[] achivementIDs;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
		instance=this;
		// This array and the ID array below are read by position and must stay the same length and
		// order.
		achivements = new eAchievements[] {
			eAchievements.Complete_5_Levels,
			eAchievements.Complete_10_Levels,
			eAchievements.Complete_20_Levels,
			eAchievements.Complete_30_Levels,
			eAchievements.Die_A_Total_Of_20_Times,
			eAchievements.Claim_The_Day_5_Daily_Reward,
			eAchievements.Revive_A_Total_Of_30_Times,
			eAchievements.Play_As_Each_Animal_AtLeast_Once,
			eAchievements.Perform_A_Superlanding_By_Passing_Across_Atleast_5_Platforms,
			eAchievements.Perform_2_Consecutive_Superlandings,
		};
		achivementIDs = new string[] {
			ACHIEVEMENT_1_ID,
			ACHIEVEMENT_2_ID,
			ACHIEVEMENT_3_ID,
			ACHIEVEMENT_4_ID,
			ACHIEVEMENT_5_ID,
			ACHIEVEMENT_6_ID,
			ACHIEVEMENT_7_ID,
			ACHIEVEMENT_8_ID,
			ACHIEVEMENT_9_ID,
			ACHIEVEMENT_10_ID,
		};
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable(){
		UM_GameServiceManager.ActionAchievementsInfoLoaded += UM_GameServiceManager_ActionAchievementsInfoLoaded;
		UM_GameServiceManager.OnPlayerConnected+=UM_GameServiceManager_OnPlayerConnected;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable(){
		UM_GameServiceManager.ActionAchievementsInfoLoaded -= UM_GameServiceManager_ActionAchievementsInfoLoaded;
		UM_GameServiceManager.OnPlayerConnected-=UM_GameServiceManager_OnPlayerConnected;
	}

	/// <summary>
	/// Ums the game service manager on player connected.
	/// </summary>
	void UM_GameServiceManager_OnPlayerConnected(){
	}

	/// <summary>
	/// Ums the game service manager action achievements info loaded.
	/// </summary>
	/// <param name="result">Result.</param>
	void UM_GameServiceManager_ActionAchievementsInfoLoaded (UM_Result result){
		Debug.Log("AchievementsHandler_OnAchievementsInfoLoaded_"+result.IsSucceeded);
		if(result.IsSucceeded){
			foreach (var achievementID in achivementIDs) {
				// A progress of 100 means the service already has it unlocked, so it is also
				// stored locally.
				if(UM_GameServiceManager.Instance.GetAchievementProgress(achievementID)==100){
					PlayerPrefs.SetString("Achievement_" + achievementID,
						"UnlockedInServer");
					PlayerPrefs.SetString(
						"Achievement" + (int)GetAchievementEnumByName(achievementID),
						"Unlocked");
				}
			}

			if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED){
				foreach (var achievement in achivements) {
					// The second key joins "Achievement" with the ID with no underscore, while the
					// server mark above is saved under "Achievement_" plus the ID, so this test
					// never matches it.
					if(PlayerPrefs.GetString("Achievement" + (int)achievement) ==
						"Unlocked" || PlayerPrefs.GetString("Achievement" + GetAchievementIDByEnum(achievement)
						) == "UnlockedInServer"){
						UnlockAchievement(achievement);
					}
				}
			}
		}
	}
	/// <summary>
	/// Unlocks the achievement.
	/// </summary>
	/// <param name="pAchievements">P achievements.</param>
	public void UnlockAchievement(eAchievements pAchievements) {
		SaveAchivementLocal(pAchievements);
		string achievementID = GetAchievementIDByEnum(pAchievements);
		// Skips the service call when the service already reports full progress.
		if(achievementID!=null && UM_GameServiceManager.Instance.GetAchievementProgress(achievementID)!=100){
			UM_GameServiceManager.Instance.UnlockAchievement (achievementID);
		}
	}
	/// <summary>
	/// Saves the achivement local.
	/// </summary>
	/// <param name="pAchievementID">P achievement I.</param>
	private void SaveAchivementLocal(eAchievements pAchievementID){
		PlayerPrefs.SetString("Achievement" + (int)pAchievementID,"Unlocked");
	}
	/// <summary>
	/// Gets the achievement I.
	/// </summary>
	/// <returns>The achievement I.</returns>
	/// <param name="pAchievements">P achievements.</param>
	private string GetAchievementIDByEnum(eAchievements pAchievements){
		switch (pAchievements) {
		case eAchievements.Complete_5_Levels:
			return ACHIEVEMENT_1_ID;
		case eAchievements.Complete_10_Levels:
			return ACHIEVEMENT_2_ID;
		case eAchievements.Complete_20_Levels:
			return ACHIEVEMENT_3_ID;
		case eAchievements.Complete_30_Levels:
			return ACHIEVEMENT_4_ID;
		case eAchievements.Die_A_Total_Of_20_Times:
			return ACHIEVEMENT_5_ID;
		case eAchievements.Claim_The_Day_5_Daily_Reward:
			return ACHIEVEMENT_6_ID;
		case eAchievements.Revive_A_Total_Of_30_Times:
			return ACHIEVEMENT_7_ID;
		case eAchievements.Play_As_Each_Animal_AtLeast_Once:
			return ACHIEVEMENT_8_ID;
		case eAchievements.Perform_A_Superlanding_By_Passing_Across_Atleast_5_Platforms:
			return ACHIEVEMENT_9_ID;
		case eAchievements.Perform_2_Consecutive_Superlandings:
			return ACHIEVEMENT_10_ID;
		default:
			// Unknown values give an empty string, which passes the null check in
			// UnlockAchievement.
			return string.Empty;
		}
	}

	/// <summary>
	/// Gets the name of the achievement enum by.
	/// </summary>
	/// <returns>The achievement enum by name.</returns>
	/// <param name="achievementID">Achievement I.</param>
	private eAchievements GetAchievementEnumByName(string achievementID){
		switch (achievementID) {
		case ACHIEVEMENT_1_ID:
			return eAchievements.Complete_5_Levels;
		case ACHIEVEMENT_2_ID:
			return eAchievements.Complete_10_Levels;
		case ACHIEVEMENT_3_ID:
			return eAchievements.Complete_20_Levels;
		case ACHIEVEMENT_4_ID:
			return eAchievements.Complete_30_Levels;
		case ACHIEVEMENT_5_ID:
			return eAchievements.Die_A_Total_Of_20_Times;
		case ACHIEVEMENT_6_ID:
			return eAchievements.Claim_The_Day_5_Daily_Reward;
		case ACHIEVEMENT_7_ID:
			return eAchievements.Revive_A_Total_Of_30_Times;
		case ACHIEVEMENT_8_ID:
			return eAchievements.Play_As_Each_Animal_AtLeast_Once;
		case ACHIEVEMENT_9_ID:
			return eAchievements.Perform_A_Superlanding_By_Passing_Across_Atleast_5_Platforms;
		case ACHIEVEMENT_10_ID:
			return eAchievements.Perform_2_Consecutive_Superlandings;
		default:
			// An unknown ID is mapped to the first achievement.
			return eAchievements.Complete_5_Levels;
		}
	}
	/// <summary>
	/// Shows the achievements UI.
	/// </summary>
	public void ShowAchievementsUI(){
		// A connection is asked for first, but the achievements screen is shown straight after
		// without waiting for it.
		if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.DISCONNECTED ||
			UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.UNDEFINED){
				UM_GameServiceManager.Instance.Connect();
		}
		GooglePlayManager.Instance.ShowAchievementsUI();
	}
}
}
