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

	private Powerup[] powerups;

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
	}

	void FixedUpdate()
	{
		for (int i = 0; i < powerups.Length; i++)
		{
			if (powerups[i].isActive && getPowerupProgressPercentage((Powerups)i) >= 100)
			{
				deactivatePowerup((Powerups)i);
			}
		}
	}

	/// <summary>
	/// Makes the powerup active for its level's duration; one without a duration lasts no time.
	/// </summary>
	public void activatePowerup(Powerups type)
	{
		if (powerups[(int)type].duration == null)
		{
			return;
		}
		powerups[(int)type].isActive = true;
		powerups[(int)type].powerupStartTime = Time.time;
	}

	public void deactivatePowerup(Powerups type)
	{
		powerups[(int)type].isActive = false;
	}

	/// <summary>
	/// Ends every powerup, for a new run.
	/// </summary>
	public void Restart()
	{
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
	/// No daily challenge is kept yet, so none is active.
	/// </summary>
	public bool isDailyChallengeActive()
	{
		return false;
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

	/// <summary>
	/// The time left in today's challenge, as hours, minutes and seconds.
	/// </summary>
	public string computeDailyChallengeTimer()
	{
		return (DateTime.Today.AddDays(1) - DateTime.Now).ToString(@"hh\:mm\:ss");
	}
}
