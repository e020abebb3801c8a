using UnityEngine;
using System;
using System.Linq;


public class AchievementDetail
{
	public string             achievementID;
	public string             title;
	public string             description;

	public int                previousProgress;
	/// <summary>
	/// Also holds -1 (completed, reward unclaimed) and -2 (reward collected) once finished.
	/// </summary>
	public int                currentProgress;
	public int                totalCount;
	public MissionTypes       type;
	public AchievementState   state;
	public Reward             reward;
}

public class AchievementController : MonoBehaviour {
	
	private int iTotalAchievementCount;							// total no. of achievemnts parsed from Achievements file
	private AchievementDetail[] achievementsList;
	private GameController hGameController;

	
	// Use this for initialization
	void Start ()
	{
	
		hGameController = GameObject.Find ("Player").GetComponent<GameController>();
		var dataStr = hGameController.getFileData (DataFiles.Achievements);

		//	if no achievemnts found in the file as on today
		if (dataStr.Length <= 1)
		{
			Debug.Log ("No achievements found in file" );
			this.enabled = false;
			return;
		}

		int iDataStringIndex = 0;
		int iAchievementIndex = 0;											// stores the index value of achievement in achievementsList while iterating through dataStr


		//		parse the file and store the data
		iTotalAchievementCount = dataStr.Length / 8;
		// Each achievement takes eight consecutive strings: title, description, total count,
		// mission type name, premium flag (1 means premium currency), reward amount, then two IDs.
		achievementsList = new AchievementDetail[iTotalAchievementCount];
			
		//	create new achievementDetail
		for (int i=0 ; i<iTotalAchievementCount ; i++ ) 
		{
			achievementsList [i] = new AchievementDetail ();
			achievementsList [i].reward = new Reward ();
		}

		while (iDataStringIndex < dataStr.Length)
		{
			achievementsList [iAchievementIndex].title = dataStr [iDataStringIndex++];
			achievementsList [iAchievementIndex].description = dataStr [iDataStringIndex++];
			achievementsList [iAchievementIndex].totalCount = int.Parse (dataStr [iDataStringIndex++]);
			achievementsList [iAchievementIndex].type = (MissionTypes) Enum.Parse (typeof(MissionTypes), dataStr [iDataStringIndex++]);
			achievementsList [iAchievementIndex].reward.premiumCurrencyReward = (int.Parse (dataStr [iDataStringIndex++]) == 1) ? true : false;
			achievementsList [iAchievementIndex].reward.amount = int.Parse (dataStr [iDataStringIndex++]);
			
			// Both IDs are read so the index stays on the next record; only the signed-in one is
			// kept.
			string signedInGoogleAchievementID = dataStr [iDataStringIndex++];
			string signedOutGoogleAchievementID = dataStr [iDataStringIndex++];

			achievementsList [iAchievementIndex].achievementID = signedInGoogleAchievementID;
			achievementsList [iAchievementIndex].previousProgress = 0;
			achievementsList [iAchievementIndex].currentProgress = 0;
			achievementsList [iAchievementIndex].state = AchievementState.Active;
            iAchievementIndex++;
		}

		//	get the user achievement details from preferences
		for (int i = 0; i < iTotalAchievementCount; i++)
		{
			// Saved progress is keyed by position in the file, so reordering the file moves
			// progress between achievements.
			if (PlayerPrefs2.hasKey ("AchievementProgress_" + i.ToString ()))
			{
				achievementsList [i].currentProgress = PlayerPrefs2.getInt ("AchievementProgress_" + i.ToString ());
			}
			else
			{
				achievementsList [i].currentProgress = 0;
				PlayerPrefs2.setInt ("AchievementProgress_" + i.ToString (), achievementsList [i].currentProgress);
			}

			//	completed achievement and not the reward has been collected
			if (achievementsList [i].currentProgress == -1)
			{
				achievementsList [i].state = AchievementState.Completed;
			}
            //	completed achievement as well as the reward has been collected
			else if (achievementsList [i].currentProgress == -2)
			{
				achievementsList [i].state = AchievementState.RewardCollected;
			}
			//	not yet completed achievement
			else
			{
				// This may mark the achievement completed and store -1 before the baseline is
				// copied.
				checkCompletion (i);
			}

			// The loaded value becomes the baseline, so progress from earlier sessions is not
			// reported again.
			achievementsList [i].previousProgress = achievementsList [i].currentProgress;
		}
		
		// Saves once, after defaults were written for new keys.
		PlayerPrefs2.save ();
	}

	//	increase currentCount of the first active achievement of the given type by one
	public void incrementAchievementCount (MissionTypes type)
	{
		for (int i = 0; i < iTotalAchievementCount; i++)
		{
			//	if not completed then only increment the count
			if (achievementsList [i].type == type && achievementsList [i].state == AchievementState.Active)
			{
				// Only the first active achievement of this type counts up, so tiers of one type
				// fill in file order. Nothing here reports or saves to disk.
				achievementsList [i].currentProgress++;
				PlayerPrefs2.setInt ("AchievementProgress_" + i.ToString(), achievementsList [i].currentProgress);
				break;
			}
		}
	}

	//	increase currentCount of the first active achievement of the given type by the count parameter
	public void incrementAchievementCount (MissionTypes type, int count)
	{
		for (int i = 0; i < iTotalAchievementCount; i++)
		{
			//	if not completed then only increment the count
			if (achievementsList [i].type == type && achievementsList [i].state == AchievementState.Active)
			{
				// Overshoot past totalCount is kept; completion is only detected when
				// checkCompletion runs.
				achievementsList [i].currentProgress += count;
				PlayerPrefs2.setInt ("AchievementProgress_" + i.ToString(), achievementsList [i].currentProgress);
				break;
			}
		}
	}

	public void updateAllAchievementData()
	{
		for (int i = 0; i < iTotalAchievementCount; i++)
		{
			updateAchievementData (i);
		}
	}

	private void updateAchievementData(int index)
	{
		//	if total count is one it means achievement is completed now and will not be called more than one time because state of achievement will become complted
		if (achievementsList [index].totalCount == 1)
		{
			// A one-step achievement is unlocked instead of incremented.
			if (checkCompletion (index))
			{
				SwitchGPGSGameCenter.unlockAchievement (achievementsList [index].achievementID, true);
			}
		}
		//	increasing the progress of achievement (call only after checking that there is an increment in achievement)
		else if (achievementsList [index].totalCount <= 10000)
		{
			if (checkCompletion (index))
			{
				// Reports totalCount as the current value, so the service gets exactly the full
				// steps whatever the overshoot.
				SwitchGPGSGameCenter.incrementAchievement (achievementsList [index].achievementID, achievementsList [index].totalCount, achievementsList [index].previousProgress, achievementsList [index].totalCount);
			}
			else
			{
				SwitchGPGSGameCenter.incrementAchievement (achievementsList [index].achievementID, achievementsList [index].currentProgress, achievementsList [index].previousProgress, achievementsList [index].totalCount);
				achievementsList [index].previousProgress = achievementsList [index].currentProgress;
			}
		}
		//	if total count is more than the maximum steps (10000) (to normalize the count)
		else
		{
			if (checkCompletion (index))
			{
				// Reports the steps left, on the same 10000-step scale as the branch below.
				SwitchGPGSGameCenter.incrementAchievement (achievementsList [index].achievementID, 10000, (int)(10000f / achievementsList [index].totalCount * achievementsList [index].previousProgress), 10000);
			}
			else
			{
				// Scales onto 10000 steps: totalCount 50000 gives 0.2, so progress 12345 reports
				// 2469.
				float fNormalizedFactor = 10000f / achievementsList [index].totalCount;
				SwitchGPGSGameCenter.incrementAchievement (achievementsList [index].achievementID, (int)(fNormalizedFactor * achievementsList [index].currentProgress), (int)(fNormalizedFactor * achievementsList [index].previousProgress), 10000);
				achievementsList [index].previousProgress = achievementsList [index].currentProgress;
			}
		}
	}

	bool checkCompletion(int index)
	{
		// Only an active achievement can complete, so this returns true once per achievement; -1
		// is stored so completion survives a restart.
		if (achievementsList [index].state == AchievementState.Active && achievementsList [index].currentProgress >= achievementsList [index].totalCount)
		{
			achievementsList [index].state = AchievementState.Completed;
            //	setting current progress to minus one to identify if the achievement is completed but reward is not yet collected (as reward state is not saved in file and should not be saved in prefrences)
            PlayerPrefs2.setInt ("AchievementProgress_" + index.ToString (), -1);

			return true;
		}

		return false;
	}

	bool checkCompletion(MissionTypes type)
	{
		// Marks at most the first matching achievement per call.
		for (int i = 0; i < iTotalAchievementCount; i++)
		{
			if (achievementsList [i].state == AchievementState.Active && achievementsList [i].type == type && achievementsList [i].currentProgress >= achievementsList [i].totalCount)
			{
				achievementsList [i].state = AchievementState.Completed;
				//	setting current progress to minus one to identify if the achievement is completed but reward is not yet collected (as reward state is not saved in file and should not be saved in prefrences)
				PlayerPrefs2.setInt ("AchievementProgress_" + i.ToString (), -1);
				
				return true;
			}
		}
		
		return false;
	}

	public int getAchievementCount()
	{
		return iTotalAchievementCount;
	}
	
	public AchievementDetail getAchievementDetail(int index)
	{
		return achievementsList [index];
	}

	//	use to reward a player on completion of an achievement
	public void rewardAchivementCompletion(int index)
	{
		// Pays only from Completed; storing -2 and RewardCollected makes a repeat call pay
		// nothing.
		if (achievementsList [index].state == AchievementState.Completed)
		{
			if (achievementsList [index].reward.premiumCurrencyReward)
			{
				hGameController.updateUserPremiumCurrency (achievementsList [index].reward.amount);
			}
			else
			{
				hGameController.updateUserStandardCurrency (achievementsList [index].reward.amount);
			}

			achievementsList [index].state = AchievementState.RewardCollected;
			achievementsList [index].currentProgress = -2;
            PlayerPrefs2.setInt ("AchievementProgress_" + index.ToString (), achievementsList [index].currentProgress);

            AnalyticsController.LogEvent(AnalyticsEvents.AchievementRewardCollected.ToString());
		}
	}

	//	this function is used to display number of completed but unrewarded achievments on the achievement tab
	public int getNumberOfCompletedButUnrewardedAchievements()
	{
		int iCompletedAchievements = 0;

		for (int i = 0; i < iTotalAchievementCount; i++)
		{
			if (achievementsList [i].state == AchievementState.Completed)
			{
				iCompletedAchievements++;
			}
		}

		return iCompletedAchievements;
	}
}
