using UnityEngine;

/// <summary>
/// A coin of the spool: placed by ElementsGenerator, collected when the player touches it.
/// </summary>
public class CurrencyElement : MonoBehaviour
{
	// How many coins the spool holds.
	public int spoolSize;

	// How near the magnet or the flying hen draws a coin in, and how fast.
	private const float attractionDistance = 20f;
	private const float attractionSpeed = 40f;

	private GameObject goChicken;
	private GameObject goPlayerCharacter;

	private Transform tPlayer;
	private GameController hGameController;
	private HUDController hHUDController;
	private MissionsController hMissionsController;
	private PowerupController hPowerupController;
	private InGameController hInGameController;

	void Start()
	{
		tPlayer = GameObject.Find("Player").transform;
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		hHUDController = GameObject.Find("GUIGroup/HUDGroup").GetComponent<HUDController>();
		hMissionsController = GameObject.Find("Player").GetComponent<MissionsController>();
		hPowerupController = GameObject.Find("Player").GetComponent<PowerupController>();
		hInGameController = GameObject.Find("Player").GetComponent<InGameController>();
	}

	// Magnetism draws the coin to the player's character; a coin laid for ChickenAway goes to the
	// hen, which collects it. Nothing is drawn in the pause.
	void FixedUpdate()
	{
		GameObject goTarget = goChicken != null ? goChicken : (hPowerupController.isPowerupActive(Powerups.Magnetism) ? goPlayerCharacter : null);
		if (goTarget == null || hInGameController.isGamePaused() || Vector3.Distance(transform.position, goTarget.transform.position) > attractionDistance)
		{
			return;
		}
		Vector3 toTarget = goTarget.transform.position - transform.position;
		if (toTarget.magnitude <= attractionSpeed * Time.deltaTime)
		{
			transform.position = goTarget.transform.position;
			if (goTarget == goChicken)
			{
				collect();
			}
			return;
		}
		transform.position += toTarget / toTarget.magnitude * attractionSpeed * Time.deltaTime;
	}

	/// <summary>
	/// Shows the coin again for a new placement.
	/// </summary>
	public void Init()
	{
		gameObject.SetActive(true);
		goChicken = null;
	}

	public void setChickenReference(GameObject hen)
	{
		goChicken = hen;
	}

	public void setPlayerCharacterReference(GameObject playerCharacter)
	{
		goPlayerCharacter = playerCharacter;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.transform.IsChildOf(tPlayer))
		{
			collect();
		}
	}

	private void collect()
	{
		gameObject.SetActive(false);
		hGameController.updateUserStandardCurrency(1);
		hHUDController.addCurrency(1);
		hMissionsController.incrementMissionCount(MissionTypes.StandardCurrency);
	}
}
