using UnityEngine;

/// <summary>
/// The run's score and coins, shown on the HUD while a run is on.
/// </summary>
public class HUDController : MonoBehaviour
{
	// The score a coin is worth, before the multiplier.
	private const int currencyScore = 10;

	// Set in the scene: the panel shown during a run and its labels.
	public GameObject goHUDPanel;
	public UILabel uilScore;
	public UILabel uilCurrency;

	private float runScore;
	private float runDistance;
	private int runCurrency;

	private GameController hGameController;

	void Start()
	{
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		toggleHUD(false);
	}

	void Update()
	{
		uilScore.text = Mathf.RoundToInt(runScore).ToString();
		uilCurrency.text = runCurrency.ToString();
	}

	public void toggleHUD(bool state)
	{
		NGUITools.SetActive(goHUDPanel, state);
	}

	/// <summary>
	/// The distance run scores at the multiplier of the moment.
	/// </summary>
	public void addDistance(float distance)
	{
		runDistance += distance;
		runScore += distance * hGameController.getDefaultScoreMultiplier();
	}

	public float getCurrentRunDistance()
	{
		return runDistance;
	}

	public void addCurrency(int amount)
	{
		runCurrency += amount;
		runScore += amount * currencyScore * hGameController.getDefaultScoreMultiplier();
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
	}
}
