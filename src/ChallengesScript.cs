/*
 * Drives the Challenges screen as NGUI panels: Start caches the controllers and the panel, tab and
 * mission-row objects, closes every panel and disables the script, so Update runs only after
 * setScriptEnabled(true). Tab presses go through handleChallengesButtonClicks, which pairs
 * CloseMenu and ShowMenu around the shared CurrentMenu and fills each tab with fresh data as it
 * opens. Back either switches tabs or hands control back to MenuScript and disables this script
 * again. The Escape key is handled over two frames: one Update records it and the next acts on it.
 */
using UnityEngine;

/// <summary>
/// The Challenges screen: its home panel with the Missions, DailyChallenge and Leaderboard tabs
/// and Back. Like the Shop and Tasks screens, it runs only while it is open.
/// </summary>
public class ChallengesScript : MonoBehaviour
{
	/// <summary>
	/// The panel last shown, as a ChallengesMenus value; -1 after any CloseMenu, and ShowMenu and
	/// CloseMenu ignore -1.
	/// </summary>
	int CurrentMenu = -1;
	// 0 is idle and 2 a back press waiting for the next Update.
	int iAndroidBackTapState;
	GameObject[] goChallengesMenus;
	Transform[] tTabButtons;
	UILabel uilTitle;
	UILabel[] uilMissionDescriptions;
	UISprite[] uisMissionIcons;
	MissionsButtonHandler[] hMissionsButtonHandlers;
	Transform tMissionProgressBar;
	UILabel uilCurrentMultiplier;
	UILabel uilNextMultiplier;
	bool isLeaderboardInitialized = false;

	MenuScript hMenuScript;
	SoundController hSoundController;
	GameController hGameController;
	MissionsController hMissionsController;
	PowerupController hPowerupController;
	LeaderboardScript hLeaderboardScript;

	void Start()
	{
		hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
		hSoundController = GameObject.Find("SoundManager").GetComponent<SoundController>();
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		hMissionsController = GameObject.Find("Player").GetComponent<MissionsController>();
		hPowerupController = GameObject.Find("Player").GetComponent<PowerupController>();

		// Indexed by ChallengesMenus value, with one slot for each enum member.
		goChallengesMenus = new GameObject[System.Enum.GetValues(typeof(ChallengesMenus)).Length];
		goChallengesMenus[(int)ChallengesMenus.Missions] = transform.Find("Missions").gameObject;
		goChallengesMenus[(int)ChallengesMenus.DailyChallenge] = transform.Find("DailyChallenge").gameObject;
		goChallengesMenus[(int)ChallengesMenus.Leaderboard] = transform.Find("Leaderboard").gameObject;
		goChallengesMenus[(int)ChallengesMenus.Home] = transform.Find("ChallengesHome").gameObject;
		hLeaderboardScript = goChallengesMenus[(int)ChallengesMenus.Leaderboard].GetComponent<LeaderboardScript>();

		// Sized by Home's value, so it holds only the tabs whose values are below Home; CloseMenu
		// skips Home, and ShowMenu returns before touching it.
		tTabButtons = new Transform[(int)ChallengesMenus.Home];
		tTabButtons[(int)ChallengesMenus.Missions] = goChallengesMenus[(int)ChallengesMenus.Home].transform.Find("Buttons/Tab_Missions");
		tTabButtons[(int)ChallengesMenus.DailyChallenge] = goChallengesMenus[(int)ChallengesMenus.Home].transform.Find("Buttons/Tab_DailyChallenge");
		tTabButtons[(int)ChallengesMenus.Leaderboard] = goChallengesMenus[(int)ChallengesMenus.Home].transform.Find("Buttons/Tab_Leaderboard");
		uilTitle = goChallengesMenus[(int)ChallengesMenus.Home].transform.Find("Text_Title").GetComponent<UILabel>();

		Transform tMissions = goChallengesMenus[(int)ChallengesMenus.Missions].transform;
		tMissionProgressBar = tMissions.Find("ProgressMeter/MeterBar");
		uilCurrentMultiplier = tMissions.Find("ProgressMeter/Multiplier_Current/Label").GetComponent<UILabel>();
		uilNextMultiplier = tMissions.Find("ProgressMeter/Multiplier_Next/Label").GetComponent<UILabel>();
		// One row per active mission; the scene must hold MissionItems/Item_0 up to
		// Item_(count-1).
		int missionCount = hMissionsController.getActiveMissionCount();
		uilMissionDescriptions = new UILabel[missionCount];
		uisMissionIcons = new UISprite[missionCount];
		hMissionsButtonHandlers = new MissionsButtonHandler[missionCount];
		for (int i = 0; i < missionCount; i++)
		{
			Transform tItem = tMissions.Find("MissionItems/Item_" + i);
			uilMissionDescriptions[i] = tItem.Find("Description").GetComponent<UILabel>();
			uisMissionIcons[i] = tItem.Find("Icon").GetComponent<UISprite>();
			hMissionsButtonHandlers[i] = tItem.GetComponent<MissionsButtonHandler>();
		}

		// Closing every panel also lowers every tab button to y 58 and sets the title to
		// "Challenges"; the Leaderboard is not cleared here, since it is not yet initialized.
		for (int i = 0; i < goChallengesMenus.Length; i++)
		{
			CloseMenu(i);
		}
		setScriptEnabled(false);
	}

	void Update()
	{
		// GetKeyUp only counts while the state is 0, so a press is acted on once, in the following
		// Update.
		if (Input.GetKeyUp(KeyCode.Escape) && iAndroidBackTapState == 0)
		{
			iAndroidBackTapState = 2;
		}
		else if (iAndroidBackTapState == 2)
		{
			// Only these four menus react to Back; the state is reset whatever the menu.
			switch (hMenuScript.getCurrentMenu())
			{
				case Menus.ChallengesMenu:
					handleChallengesButtonClicks(ChallengesMenus.Home);
					break;
				case Menus.IAP_Popup:
					hMenuScript.handlerIAPPopupMenu(false);
					break;
				case Menus.Message_Popup:
					hMenuScript.handlerMessagePopup();
					break;
				case Menus.GenericPopup:
					hMenuScript.hitGenericPopupBackButton();
					break;
			}
			iAndroidBackTapState = 0;
		}
	}

	/// <summary>
	/// A tab opens over the home panel; Home is Back, to the game-over screen the screen was opened
	/// from, or else to the main menu.
	/// </summary>
	public void handleChallengesButtonClicks(ChallengesMenus button)
	{
		// A tab closes the one open, if any, then shows the home panel and the tab over it,
		// leaving CurrentMenu on the tab.
		if (button != ChallengesMenus.Home)
		{
			CloseMenu(CurrentMenu);
			ShowMenu((int)ChallengesMenus.Home);
			ShowMenu((int)button);
			return;
		}
		// Back returns to the game-over screen when MenuScript's previous menu was GameOverMenu_1
		// or it reports a game-over scene; otherwise it goes to the main menu.
		bool backToGameOver = hMenuScript.getPreviousMenu() == (int)Menus.GameOverMenu_1 || hMenuScript.getIsItGameOverScene();
		CloseMenu(CurrentMenu);
		CloseMenu((int)ChallengesMenus.Home);
		// Disabling the script stops Update until the screen is opened again, and MenuScript is
		// switched back on to take over input.
		setScriptEnabled(false);
		hMenuScript.toggleMenuScriptStatus(true);
		hMenuScript.CloseMenu((int)Menus.ChallengesMenu);
		hMenuScript.ShowMenu(backToGameOver ? (int)Menus.GameOverMenu_1 : (int)Menus.MainMenu);
	}

	/// <summary>
	/// Shows the home panel, or a tab over it, with its content brought up to date.
	/// </summary>
	public void ShowMenu(int index)
	{
		if (index < 0)
		{
			return;
		}
		CurrentMenu = index;
		// The home panel is made active with any tab, since tabs are shown over it.
		NGUITools.SetActive(goChallengesMenus[(int)ChallengesMenus.Home], true);
		NGUITools.SetActive(goChallengesMenus[index], true);
		// Showing Home alone leaves the title and the tab buttons as they are.
		if (index == (int)ChallengesMenus.Home)
		{
			return;
		}
		if (index == (int)ChallengesMenus.Missions)
		{
			for (int i = 0; i < uilMissionDescriptions.Length; i++)
			{
				updateMissionRow(i);
			}
			resetMultiplierValues();
			// The meter fills through its x scale, set to getMissionProgressPercentage's value.
			tMissionProgressBar.localScale = new Vector3(hMissionsController.getMissionProgressPercentage(), 1, 1);
		}
		else if (index == (int)ChallengesMenus.DailyChallenge)
		{
			Transform tDailyChallenge = goChallengesMenus[index].transform;
			// With two pieces collected this reads "Pieces: 2/4".
			tDailyChallenge.Find("Text_Pieces").GetComponent<UILabel>().text = "Pieces: " + hPowerupController.getDailyChallengeCollectedCount() + "/4";
			tDailyChallenge.Find("Text_Time").GetComponent<UILabel>().text = hPowerupController.computeDailyChallengeTimer();
		}
		else if (index == (int)ChallengesMenus.Leaderboard)
		{
			// Init runs once, on the first show; CloseMenu clears the leaderboard only after that.
			if (!isLeaderboardInitialized)
			{
				hLeaderboardScript.Init();
				isLeaderboardInitialized = true;
			}
			hLeaderboardScript.ShowLeaderboard();
			AnalyticsController.LogEvent(AnalyticsEvents.LeaderboardOpened.ToString());
		}
		// The title becomes the tab's enum name, as "Leaderboard", and the tab's button rises to y
		// 53; CloseMenu puts it back to 58.
		uilTitle.text = ((ChallengesMenus)index).ToString();
		tTabButtons[index].localPosition = new Vector3(tTabButtons[index].localPosition.x, 53f, tTabButtons[index].localPosition.z);
		hSoundController.playGUISound(GUISounds.ButtonTap);
	}

	void CloseMenu(int index)
	{
		if (index < 0)
		{
			return;
		}
		NGUITools.SetActive(goChallengesMenus[index], false);
		// Clearing is skipped until Init has run.
		if (index == (int)ChallengesMenus.Leaderboard && isLeaderboardInitialized)
		{
			hLeaderboardScript.ClearLeaderboard();
		}
		// Home has no tab button to lower.
		if (index != (int)ChallengesMenus.Home)
		{
			tTabButtons[index].localPosition = new Vector3(tTabButtons[index].localPosition.x, 58f, tTabButtons[index].localPosition.z);
		}
		// The title and CurrentMenu are reset whichever panel closes, Home included.
		uilTitle.text = "Challenges";
		CurrentMenu = -1;
	}

	/// <summary>
	/// After a skip: every row brought up to date, as the skip may have brought a new set, and
	/// every row's skip cost.
	/// </summary>
	public void updateMissionDescription(int missionIndex)
	{
		// Every row gets the same cost from getMissionSkipCost, and every row is redrawn.
		for (int i = 0; i < hMissionsButtonHandlers.Length; i++)
		{
			hMissionsButtonHandlers[i].updateMissionSkipCost(hMissionsController.getMissionSkipCost());
			updateMissionRow(i);
		}
	}

	// The mission row's description with its progress, and its icon; a done mission's row takes
	// no skip.
	private void updateMissionRow(int missionIndex)
	{
		MissionDetail mission = hMissionsController.getCurrentMissionDetail(missionIndex);
		// A mission counts as done when its progress reaches its total: 5 of 5 shows "(Done)" and
		// hides Skip, while 3 of 5 shows "(3/5)".
		bool isDone = mission.progressCount >= mission.totalCount;
		// The row's collider is switched off while the mission is done, so the row takes no tap.
		hMissionsButtonHandlers[missionIndex].GetComponent<Collider>().enabled = !isDone;
		NGUITools.SetActive(hMissionsButtonHandlers[missionIndex].transform.Find("Button_Skip").gameObject, !isDone);
		if (isDone)
		{
			uilMissionDescriptions[missionIndex].text = mission.description + " (Done)";
		}
		else
		{
			uilMissionDescriptions[missionIndex].text = mission.description + " (" + mission.progressCount + "/" + mission.totalCount + ")";
		}
		uisMissionIcons[missionIndex].spriteName = hMissionsController.getMissionIconName(mission.type);
	}

	/// <summary>
	/// The multiplier now and the next one the missions lead to.
	/// </summary>
	public void resetMultiplierValues()
	{
		int multiplier = hGameController.getDefaultScoreMultiplier();
		uilCurrentMultiplier.text = "x" + multiplier;
		// The next value is capped at the maximum: at x4 it shows x5, and at x30 with a maximum of
		// 30 it shows x30 again.
		uilNextMultiplier.text = "x" + Mathf.Min(multiplier + 1, hGameController.getDefaultMaxScoreMultiplier());
	}

	public void setScriptEnabled(bool state)
	{
		// The enabled flag is written only when it changes.
		if (this.enabled != state)
		{
			this.enabled = state;
		}
	}
}
