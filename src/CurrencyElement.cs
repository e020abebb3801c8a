using UnityEngine;

/// <summary>
/// A coin of the spool: placed by ElementsGenerator, collected when the player touches it.
/// </summary>
public class CurrencyElement : MonoBehaviour
{
	// How many coins the spool holds.
	public int spoolSize;

	private GameObject goChicken;
	private GameObject goPlayerCharacter;

	private Transform tPlayer;
	private GameController hGameController;
	private HUDController hHUDController;
	private MissionsController hMissionsController;

	void Start()
	{
		tPlayer = GameObject.Find("Player").transform;
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		hHUDController = GameObject.Find("GUIGroup/HUDGroup").GetComponent<HUDController>();
		hMissionsController = GameObject.Find("Player").GetComponent<MissionsController>();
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
			gameObject.SetActive(false);
			hGameController.updateUserStandardCurrency(1);
			hHUDController.addCurrency(1);
			hMissionsController.incrementMissionCount(MissionTypes.StandardCurrency);
		}
	}
}
