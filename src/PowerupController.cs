using UnityEngine;
using System;

/// <summary>
/// Keeps which powerups are active in the run and for how long, from their level's duration in
/// DataFiles.Powerups.
/// </summary>
public class PowerupController : MonoBehaviour
{
	public static event Action<float> initiateFlightBonus;
	public static event Action<bool> endFlightBonus;

	// How high the hen carries the player: the height of ChickenAway's coins.
	public const float flightHeight = 14.75f;
	public const int dailyChallengePieceCount = 4;
	private const int premiumCurrencyPickup = 1;
	private const int standardCurrencyPickup = 100;

	private Powerup[] powerups;
	private bool isChickenAwayLanding = false;
	private string[] dailyChallengeRewards;

	private GameController hGameController;
	private MissionsController hMissionsController;
	private InGameController hInGameController;
	private ElementsGenerator hElementsGenerator;
	private VermicelliParticalEffect hVermicelliParticalEffect;

	void Awake()
	{
		powerups = new Powerup[Enum.GetNames(typeof(Powerups)).Length];
		// One powerup per line: name;level count;duration per level;upgrade cost per level after
		// the first;shop description per level. Lists inside a field are separated by commas. The
		// file's utility lines are GameController's.
		foreach (string line in GetComponent<GameController>().getFileData(DataFiles.Powerups))
		{
			string[] f = line.Split(';');
			Powerups type;
			if (!Enum.TryParse(f[0], out type))
			{
				continue;
			}
			Powerup powerup = new Powerup();
			powerup.levelCount = int.Parse(f[1]);
			powerup.duration = Array.ConvertAll(f[2].Split(','), d => float.Parse(d, System.Globalization.CultureInfo.InvariantCulture));
			powerup.upgradeCost = Array.ConvertAll(f[3].Split(','), int.Parse);
			powerup.shopDescription = f[4].Split(',');
			powerup.currentLevel = PlayerPrefs2.getInt("PowerupLevel_" + type);
			powerups[(int)type] = powerup;
		}
		// One day's reward per line: amount;premium (1 or 0).
		dailyChallengeRewards = GetComponent<GameController>().getFileData(DataFiles.DailyChallengeRewards);
	}

	void Start()
	{
		hGameController = GetComponent<GameController>();
		hMissionsController = GetComponent<MissionsController>();
		hInGameController = GetComponent<InGameController>();
		hElementsGenerator = GameObject.Find("Controllers").GetComponent<ElementsGenerator>();
		hVermicelliParticalEffect = transform.Find("CharacterGroup/Vermicelli").GetComponent<VermicelliParticalEffect>();
	}

	void FixedUpdate()
	{
		for (int i = 0; i < powerups.Length; i++)
		{
			// The pause holds a powerup's time: its start moves on with the clock.
			if (hInGameController.isGamePaused())
			{
				powerups[i].powerupStartTime += Time.deltaTime;
			}
			else if (powerups[i].isActive && getPowerupProgressPercentage((Powerups)i) >= 100)
			{
				endPowerup((Powerups)i);
			}
		}
	}

	/// <summary>
	/// A collectable taken: a powerup becomes active for its level's duration, a currency is
	/// credited, a daily challenge piece is counted.
	/// </summary>
	public void activatePowerup(Powerups type)
	{
		if (type == Powerups.StandardCurrency || type == Powerups.PremiumCurrency)
		{
			hGameController.updateUserPremiumCurrency(type == Powerups.PremiumCurrency ? premiumCurrencyPickup : 0);
			hGameController.updateUserStandardCurrency(type == Powerups.StandardCurrency ? standardCurrencyPickup : 0);
			return;
		}
		if (type == Powerups.DailyChallenge)
		{
			collectDailyChallengePiece();
			return;
		}
		bool wasActive = powerups[(int)type].isActive;
		powerups[(int)type].isActive = true;
		powerups[(int)type].powerupStartTime = Time.time;
		if (wasActive)
		{
			return;
		}
		if (type == Powerups.ChickenAway)
		{
			isChickenAwayLanding = false;
			if (initiateFlightBonus != null)
			{
				initiateFlightBonus(flightHeight);
			}
			hElementsGenerator.StartCoroutine(hElementsGenerator.spawnChickenAwayCurrencyUnits());
		}
		else if (type == Powerups.Vermicelli)
		{
			hVermicelliParticalEffect.startAnimaiton();
		}
	}

	// A powerup's time is up: the hen glides down before ChickenAway ends, the others end at once.
	private void endPowerup(Powerups type)
	{
		if (type != Powerups.ChickenAway)
		{
			if (type == Powerups.Vermicelli)
			{
				hVermicelliParticalEffect.stopAnimaiton();
			}
			deactivatePowerup(type);
		}
		else if (!isChickenAwayLanding)
		{
			isChickenAwayLanding = true;
			hElementsGenerator.setChickenAwayState(ChickenAwayStates.StopChickenAway);
			if (endFlightBonus != null)
			{
				endFlightBonus(false);
			}
		}
	}

	public void deactivatePowerup(Powerups type)
	{
		powerups[(int)type].isActive = false;
		if (type == Powerups.ChickenAway)
		{
			isChickenAwayLanding = false;
		}
	}

	/// <summary>
	/// A crash ends ChickenAway at once: the hen drops with no glide.
	/// </summary>
	public void endChickenAwayOnCrash()
	{
		if (powerups[(int)Powerups.ChickenAway].isActive)
		{
			hElementsGenerator.setChickenAwayState(ChickenAwayStates.StopChickenAway);
			if (endFlightBonus != null)
			{
				endFlightBonus(true);
			}
			deactivatePowerup(Powerups.ChickenAway);
		}
	}

	/// <summary>
	/// Ends every powerup, for a new run.
	/// </summary>
	public void Restart()
	{
		endChickenAwayOnCrash();
		if (powerups[(int)Powerups.Vermicelli].isActive)
		{
			hVermicelliParticalEffect.stopAnimaiton();
		}
		for (int i = 0; i < powerups.Length; i++)
		{
			deactivatePowerup((Powerups)i);
		}
	}

	public Powerup getPowerup(Powerups type)
	{
		return powerups[(int)type];
	}

	/// <summary>
	/// One level up, up to the last, kept through PlayerPrefs2.
	/// </summary>
	public void upgradePowerup(Powerups type)
	{
		if (powerups[(int)type].currentLevel + 1 < powerups[(int)type].levelCount)
		{
			powerups[(int)type].currentLevel++;
			PlayerPrefs2.setInt("PowerupLevel_" + type, powerups[(int)type].currentLevel);
			PlayerPrefs2.save();
		}
	}

	public bool isPowerupActive(Powerups type)
	{
		return powerups[(int)type].isActive;
	}

	public bool isPowerupActive()
	{
		return Array.Exists(powerups, p => p.isActive);
	}

	/// <summary>
	/// How much of the active powerup's duration has passed, 0 to 100.
	/// </summary>
	public float getPowerupProgressPercentage(Powerups type)
	{
		Powerup powerup = powerups[(int)type];
		if (!powerup.isActive)
		{
			return 0;
		}
		return Mathf.Clamp((Time.time - powerup.powerupStartTime) / powerup.duration[powerup.currentLevel] * 100f, 0, 100);
	}

	/// <summary>
	/// Today's challenge runs until its pieces are collected; a new day brings a new one.
	/// </summary>
	public bool isDailyChallengeActive()
	{
		return getDailyChallengeCollectedCount() < dailyChallengePieceCount;
	}

	/// <summary>
	/// The day of the week's challenges, 1 to 7, today's.
	/// </summary>
	public int getCurrentDailyChallengeDay()
	{
		return (int)DateTime.Today.DayOfWeek + 1;
	}

	public int getDailyChallengeCollectedCount()
	{
		return PlayerPrefs2.getInt("DailyChallengeCollected_" + DateTime.Today.ToString("yyyyMMdd"));
	}

	// One more of today's pieces; the last pays the day's reward, once.
	private void collectDailyChallengePiece()
	{
		string today = DateTime.Today.ToString("yyyyMMdd");
		int collected = Mathf.Min(dailyChallengePieceCount, getDailyChallengeCollectedCount() + 1);
		PlayerPrefs2.setInt("DailyChallengeCollected_" + today, collected);
		if (collected == dailyChallengePieceCount && !PlayerPrefs2.getBool("DailyChallengeRewarded_" + today))
		{
			PlayerPrefs2.setBool("DailyChallengeRewarded_" + today, true);
			string[] reward = dailyChallengeRewards[(getCurrentDailyChallengeDay() - 1) % dailyChallengeRewards.Length].Split(';');
			if (reward[1] == "1")
			{
				hGameController.updateUserPremiumCurrency(int.Parse(reward[0]));
			}
			else
			{
				hGameController.updateUserStandardCurrency(int.Parse(reward[0]));
			}
			hMissionsController.incrementMissionCount(MissionTypes.DailyChallenge);
			AnalyticsController.LogEvent(AnalyticsEvents.DailyChallengeCompleted.ToString());
		}
		PlayerPrefs2.save();
	}

	/// <summary>
	/// The time left in today's challenge, as hours, minutes and seconds.
	/// </summary>
	public string computeDailyChallengeTimer()
	{
		return (DateTime.Today.AddDays(1) - DateTime.Now).ToString(@"hh\:mm\:ss");
	}
}
