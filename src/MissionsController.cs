using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The missions the player works on: three at a time, in sets taken in order from
/// DataFiles.Missions. Completing a set raises the score multiplier and brings the next set.
/// Progress, the set and the skip cost are saved through PlayerPrefs2.
/// </summary>
public class MissionsController : MonoBehaviour
{
	private const int activeMissionCount = 3;
	private const int defaultMissionSkipCost = 500;

	private List<MissionDetail> missions = new List<MissionDetail>();
	private int missionSetIndex;
	private int missionSkipCost;

	private GameController hGameController;
	private AchievementController hAchievementController;

	void Awake()
	{
		hGameController = GetComponent<GameController>();
		hAchievementController = GetComponent<AchievementController>();
		// One mission per line: description;total count;MissionTypes name.
		foreach (string line in hGameController.getFileData(DataFiles.Missions))
		{
			string[] f = line.Split(';');
			MissionDetail mission = new MissionDetail();
			mission.description = f[0];
			mission.totalCount = int.Parse(f[1]);
			mission.type = (MissionTypes)Enum.Parse(typeof(MissionTypes), f[2]);
			missions.Add(mission);
		}
		missionSetIndex = PlayerPrefs2.getInt("MissionSet");
		missionSkipCost = PlayerPrefs2.hasKey("MissionSkipCost") ? PlayerPrefs2.getInt("MissionSkipCost") : defaultMissionSkipCost;
		for (int i = 0; i < activeMissionCount; i++)
		{
			getCurrentMissionDetail(i).progressCount = PlayerPrefs2.getInt("MissionProgress_" + i);
		}
	}

	public int getActiveMissionCount()
	{
		return activeMissionCount;
	}

	/// <summary>
	/// The mission in the given place of the active set.
	/// </summary>
	public MissionDetail getCurrentMissionDetail(int index)
	{
		return missions[(missionSetIndex * activeMissionCount + index) % missions.Count];
	}

	public string getMissionIconName(MissionTypes type)
	{
		return "Icon_" + type;
	}

	/// <summary>
	/// One more of the kind for every active mission that counts it, and for the achievements.
	/// </summary>
	public void incrementMissionCount(MissionTypes type)
	{
		incrementMissionCount(type, 1);
	}

	public void incrementMissionCount(MissionTypes type, int count)
	{
		hAchievementController.incrementAchievementCount(type, count);
		for (int i = 0; i < activeMissionCount; i++)
		{
			MissionDetail mission = getCurrentMissionDetail(i);
			if (mission.type == type && mission.progressCount < mission.totalCount)
			{
				mission.progressCount = Mathf.Min(mission.totalCount, mission.progressCount + count);
				PlayerPrefs2.setInt("MissionProgress_" + i, mission.progressCount);
				if (mission.progressCount >= mission.totalCount)
				{
					completeMissionSetIfDone();
				}
			}
		}
	}

	/// <summary>
	/// Completes the mission, as a skip does; says whether that raised the score multiplier.
	/// </summary>
	public bool markMissionComplete(int missionIndex)
	{
		MissionDetail mission = getCurrentMissionDetail(missionIndex);
		mission.progressCount = mission.totalCount;
		PlayerPrefs2.setInt("MissionProgress_" + missionIndex, mission.progressCount);
		return completeMissionSetIfDone();
	}

	// Once every active mission is done, the multiplier rises (up to its maximum) and the next set
	// starts from nothing.
	private bool completeMissionSetIfDone()
	{
		for (int i = 0; i < activeMissionCount; i++)
		{
			if (getCurrentMissionDetail(i).progressCount < getCurrentMissionDetail(i).totalCount)
			{
				return false;
			}
		}
		for (int i = 0; i < activeMissionCount; i++)
		{
			getCurrentMissionDetail(i).progressCount = 0;
			PlayerPrefs2.setInt("MissionProgress_" + i, 0);
		}
		missionSetIndex = (missionSetIndex + 1) % ((missions.Count + activeMissionCount - 1) / activeMissionCount);
		PlayerPrefs2.setInt("MissionSet", missionSetIndex);
		bool multiplierIncremented = hGameController.incrementDefaultScoreMultiplier();
		if (multiplierIncremented)
		{
			AnalyticsController.LogEvent(AnalyticsEvents.MultiplierIncrement.ToString());
		}
		PlayerPrefs2.save();
		return multiplierIncremented;
	}

	public int getMissionSkipCost()
	{
		return missionSkipCost;
	}

	/// <summary>
	/// Each paid skip doubles the cost of the next.
	/// </summary>
	public void updateMissionSkipCost()
	{
		missionSkipCost *= 2;
		PlayerPrefs2.setInt("MissionSkipCost", missionSkipCost);
	}

	/// <summary>
	/// The share of the active set done, 0 to 1; 0 once the multiplier is at its maximum.
	/// </summary>
	public float getMissionProgressPercentage()
	{
		if (hGameController.getDefaultScoreMultiplier() >= hGameController.getDefaultMaxScoreMultiplier())
		{
			return 0;
		}
		int done = 0;
		for (int i = 0; i < activeMissionCount; i++)
		{
			if (getCurrentMissionDetail(i).progressCount >= getCurrentMissionDetail(i).totalCount)
			{
				done++;
			}
		}
		return (float)done / activeMissionCount;
	}
}
