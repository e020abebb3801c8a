using UnityEngine;

/// <summary>
/// The run's score and coins, and the active powerup's time left, shown on the HUD while a run is
/// on; the HUD's utility buttons.
/// </summary>
public class HUDController : MonoBehaviour
{
	// The score a coin is worth, before the multiplier.
	private const int currencyScore = 10;

	// Set in the scene: the panel shown during a run and its labels.
	public GameObject goHUDPanel;
	public UILabel uilScore;
	public UILabel uilCurrency;
	public UILabel uilPowerup;

	private float runScore;
	private float runDistance;
	private int runCurrency;
	// The ScoreBooster's factor for this run.
	private float scoreBoost = 1;

	private GameController hGameController;
	private PowerupController hPowerupController;
	private PlayerController hPlayerController;
	private InGameController hInGameController;
	private MissionsController hMissionsController;

	void Start()
	{
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		hPowerupController = GameObject.Find("Player").GetComponent<PowerupController>();
		hPlayerController = GameObject.Find("Player").GetComponent<PlayerController>();
		hInGameController = GameObject.Find("Player").GetComponent<InGameController>();
		hMissionsController = GameObject.Find("Player").GetComponent<MissionsController>();
		toggleHUD(false);
	}

	void Update()
	{
		uilScore.text = Mathf.RoundToInt(runScore).ToString();
		uilCurrency.text = runCurrency.ToString();
		uilPowerup.text = "";
		for (Powerups type = Powerups.Magnetism; type <= Powerups.Vermicelli; type++)
		{
			if (hPowerupController.isPowerupActive(type))
			{
				uilPowerup.text = type + " " + Mathf.RoundToInt(100 - hPowerupController.getPowerupProgressPercentage(type)) + "%";
			}
		}
	}

	public void toggleHUD(bool state)
	{
		NGUITools.SetActive(goHUDPanel, state);
	}

	// The score's multiplier now: the player's, doubled by MultiplierDoubler, raised by a ScoreBooster.
	private float scoreMultiplier()
	{
		return hGameController.getDefaultScoreMultiplier() * (hPowerupController.isPowerupActive(Powerups.MultiplierDoubler) ? 2 : 1) * scoreBoost;
	}

	/// <summary>
	/// The distance run scores at the multiplier of the moment.
	/// </summary>
	public void addDistance(float distance)
	{
		runDistance += distance;
		runScore += distance * scoreMultiplier();
	}

	public float getCurrentRunDistance()
	{
		return runDistance;
	}

	public void addCurrency(int amount)
	{
		runCurrency += amount;
		runScore += amount * currencyScore * scoreMultiplier();
	}

	public float getCurrentRunAccumulatedScore()
	{
		return runScore;
	}

	public int getCurrentRunCurrency()
	{
		return runCurrency;
	}

	public void resetRun()
	{
		runScore = 0;
		runDistance = 0;
		runCurrency = 0;
		scoreBoost = 1;
	}

	/// <summary>
	/// Uses one owned utility during a run: a Headstart's fast start, or a ScoreBooster's boost of
	/// the score for the rest of the run.
	/// </summary>
	public void handlerUtilityButtons(Utilities utility)
	{
		Utility owned = hGameController.getUtility(utility);
		if (hInGameController.isGamePaused() || owned.ownedCount <= 0 || utility == Utilities.Headstart && hPlayerController.isHeadstartActive())
		{
			return;
		}
		hGameController.updateUtilityOwnedCount(utility, -1);
		if (utility == Utilities.Headstart)
		{
			hPlayerController.startHeadstart(owned.upgradeValue);
			hMissionsController.incrementMissionCount(MissionTypes.Headstart);
			AnalyticsController.LogEvent(AnalyticsEvents.HeadstartUsed.ToString());
		}
		else
		{
			scoreBoost = owned.upgradeValue;
			hMissionsController.incrementMissionCount(MissionTypes.ScoreBooster);
			AnalyticsController.LogEvent(AnalyticsEvents.ScoreBoosterUsed.ToString());
		}
	}
}
