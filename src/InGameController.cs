using UnityEngine;
using System;
using System.Collections;
using Prime31;

/// <summary>
/// Runs a run from its start to its end: launch, pause, death, revive, the end's bookkeeping, the
/// game-over choices and the world's reset for the next run.
/// </summary>
public class InGameController : MonoBehaviour
{
	public static event Action<bool> FBHighScoreSubmissionResultEvent;

	// How long the opening set's launch plays before it goes back to idle.
	private const float launchAnimationTime = 1f;
	// How long the fog takes to reach a landmark's distances.
	private const float fogChangeTime = 1f;

	// Set in the scene: the game-over screen's labels.
	public UILabel uilGameOverScore;
	public UILabel uilGameOverCurrency;
	public UILabel uilGameOverHighScore;

	private bool gamePaused = true;
	private bool isHighScoreToPost = false;
	private TutorialStages tutorialStage = TutorialStages.Inactive;

	private MenuScript hMenuScript;
	private GameController hGameController;
	private PlayerController hPlayerController;
	private PowerupController hPowerupController;
	private PatchController hPatchController;
	private LandmarksController hLandmarksController;
	private MiniMapController hMiniMapController;
	private ElementsGenerator hElementsGenerator;
	private HUDController hHUDController;
	private OpeningSetController hOpeningSetController;
	private MissionsController hMissionsController;
	private AchievementController hAchievementController;

	void Start()
	{
		hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
		hGameController = GetComponent<GameController>();
		hPlayerController = GetComponent<PlayerController>();
		hPowerupController = GetComponent<PowerupController>();
		hPatchController = GetComponent<PatchController>();
		hLandmarksController = GetComponent<LandmarksController>();
		hMiniMapController = GetComponent<MiniMapController>();
		hElementsGenerator = GameObject.Find("Controllers").GetComponent<ElementsGenerator>();
		hHUDController = GameObject.Find("GUIGroup/HUDGroup").GetComponent<HUDController>();
		hOpeningSetController = hMenuScript.hOpeningSetController;
		OguryController.Init();
		hMissionsController = GetComponent<MissionsController>();
		hAchievementController = GetComponent<AchievementController>();
	}

	/// <summary>
	/// Starts a run from the menu: the menu closes, the opening set plays its launch, the
	/// difficulty starts rising and the player runs.
	/// </summary>
	public IEnumerator launchGame()
	{
		hMenuScript.CloseMenu((int)hMenuScript.getCurrentMenu());
		hOpeningSetController.launchGame();
		hElementsGenerator.launchGame();
		hGameController.setHasStartedARunSinceLaunch();
		hHUDController.toggleHUD(true);
		gamePaused = false;
		hPlayerController.startRunning();
		hMissionsController.incrementMissionCount(MissionTypes.StartGame);
		AnalyticsController.LogEvent(AnalyticsEvents.RunStart.ToString());

		yield return new WaitForSeconds(launchAnimationTime);
		hOpeningSetController.Restart();
	}

	private static void raiseFBHighScoreSubmissionResult(bool submitted)
	{
		if (FBHighScoreSubmissionResultEvent != null)
		{
			FBHighScoreSubmissionResultEvent(submitted);
		}
	}

	public bool isGamePaused()
	{
		return gamePaused;
	}

	/// <summary>
	/// The run goes on from where the pause menu stopped it.
	/// </summary>
	public void resumeGame()
	{
		gamePaused = false;
	}

	public void pauseGame()
	{
		gamePaused = true;
		hMenuScript.ShowMenu((int)Menus.PauseMenu);
		AnalyticsController.LogEvent(AnalyticsEvents.RunPaused.ToString());
	}

	/// <summary>
	/// The player hit something: the run stops and the revive offer shows.
	/// </summary>
	public void handlePlayerDeath()
	{
		gamePaused = true;
		hMenuScript.ShowMenu((int)Menus.Revive);
	}

	public void revive()
	{
		gamePaused = false;
		hPlayerController.revive();
		hMissionsController.incrementMissionCount(MissionTypes.Revive);
		AnalyticsController.LogEvent(AnalyticsEvents.Revive.ToString());
	}

	/// <summary>
	/// The run is over: the first game-over screen shows it.
	/// </summary>
	public void endRun()
	{
		int score = Mathf.RoundToInt(hHUDController.getCurrentRunAccumulatedScore());
		bool isNewHighScore = finishRun(score);
		uilGameOverScore.text = hMenuScript.parseCurrencyToString(score);
		uilGameOverCurrency.text = hMenuScript.parseCurrencyToString(hHUDController.getCurrentRunCurrency());
		uilGameOverHighScore.text = (isNewHighScore ? "New high score: " : "High score: ") + hMenuScript.parseCurrencyToString(hGameController.getUserHighScore());
		hMenuScript.ShowMenu((int)Menus.GameOverMenu_0);
	}

	/// <summary>
	/// The run is left from the pause menu: it is over, and the main menu comes back.
	/// </summary>
	public void quitRun()
	{
		finishRun(Mathf.RoundToInt(hHUDController.getCurrentRunAccumulatedScore()));
		restartWorld();
		hMenuScript.ShowMenu((int)Menus.MainMenu);
	}

	// The run's score and distance count for the missions and achievements, and the high score and
	// the exploration are kept; says whether the score is a new high score.
	private bool finishRun(int score)
	{
		hMissionsController.incrementMissionCount(MissionTypes.Score, score);
		hMissionsController.incrementMissionCount(MissionTypes.Distance, Mathf.RoundToInt(hHUDController.getCurrentRunDistance()));
		hAchievementController.updateAllAchievementData();
		PlayerPrefs2.save();
		bool isNewHighScore = hGameController.updateUserHighScore(score);
		SwitchGPGSGameCenter.submitScore(LeaderboardScript.leaderboardIDScores, score);
		isHighScoreToPost = isNewHighScore && FacebookCombo.isSessionValid();
		hMiniMapController.saveAllTimeExplorationDataToDevice();
		hPatchController.logAnalyticEvents();
		AnalyticsController.LogEvent(AnalyticsEvents.RunEnd.ToString());
		if (isNewHighScore)
		{
			AnalyticsController.LogEvent(AnalyticsEvents.HighScore.ToString());
		}

		hHUDController.toggleHUD(false);
		// An interstitial between runs, when enough runs and time have passed since the last.
		OguryController.incrementRunSessionsCount();
		if (OguryController.areAdShowingConditionsMet())
		{
			OguryController.ShowAdd();
		}
		return isNewHighScore;
	}

	/// <summary>
	/// The game-over screens' buttons: Next to the second screen, Play for a new run, MainMenu home,
	/// MiniMap over the screen.
	/// </summary>
	public void procesClicksDeathMenu(GameOverMenuEvents gameOverEvent)
	{
		switch (gameOverEvent)
		{
			case GameOverMenuEvents.Next:
				hMenuScript.CloseMenu((int)Menus.GameOverMenu_0);
				hMenuScript.ShowMenu((int)Menus.GameOverMenu_1);
				// The new high score goes to Facebook once its leaderboard is up to take the answer;
				// the popup the answer registers comes after the screen's own pull, so it is pulled then.
				if (isHighScoreToPost)
				{
					isHighScoreToPost = false;
					Facebook.instance.postScore(hGameController.getUserHighScore(), raiseFBHighScoreSubmissionResult);
					NotificationController.pullNotification(Menus.GameOverMenu_1);
				}
				break;
			case GameOverMenuEvents.Play:
				hMenuScript.CloseMenu((int)hMenuScript.getCurrentMenu());
				restartWorld();
				StartCoroutine(launchGame());
				break;
			case GameOverMenuEvents.MainMenu:
				hMenuScript.CloseMenu((int)hMenuScript.getCurrentMenu());
				restartWorld();
				hMenuScript.ShowMenu((int)Menus.MainMenu);
				break;
			case GameOverMenuEvents.MiniMap:
				hMenuScript.ShowMenu((int)Menus.MiniMap);
				break;
		}
	}

	// Everything back to where a run starts.
	private void restartWorld()
	{
		hPlayerController.Restart();
		hPowerupController.Restart();
		hHUDController.resetRun();
		// The spools are cleared before the start tiles queue their elements again.
		hElementsGenerator.Restart();
		hPatchController.Restart();
		hLandmarksController.Init();
		hOpeningSetController.Restart();
		tutorialStage = TutorialStages.Inactive;
	}

	/// <summary>
	/// One stage on at each tile while the tutorial is on; past the last, the tutorial ends.
	/// </summary>
	public void advanceTutorialStage()
	{
		if (tutorialStage < TutorialStages.Turn)
		{
			tutorialStage++;
			return;
		}
		hPatchController.setActiveTutorialObstacles(false);
		StartCoroutine(hGameController.toggleTutorialState(false));
		PlayerPrefs2.save();
	}

	public IEnumerator changeInGameFog(float fogStart, float fogEnd)
	{
		float startFrom = RenderSettings.fogStartDistance;
		float endFrom = RenderSettings.fogEndDistance;
		float time = 0;
		while (time < fogChangeTime)
		{
			yield return new WaitForFixedUpdate();
			time += Time.deltaTime;
			RenderSettings.fogStartDistance = Mathf.Lerp(startFrom, fogStart, time / fogChangeTime);
			RenderSettings.fogEndDistance = Mathf.Lerp(endFrom, fogEnd, time / fogChangeTime);
		}
	}
}
