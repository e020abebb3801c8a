using UnityEngine;

/// <summary>
/// A collectable on the track. Touched by the player, it makes its powerup active; passed by, it
/// frees the place for the next collectable.
/// </summary>
public class PowerupElement : MonoBehaviour
{
	// How far the player may move away again, after coming nearest, before it counts as passed.
	private const float passedDistance = 60f;

	public Powerups type;
	public SubstitutePowerUpElements[] specialOccasionPowerUpObjectsArray = new SubstitutePowerUpElements[0];

	private Transform tPlayer;
	private PowerupController hPowerupController;
	private ElementsGenerator hElementsGenerator;
	private float nearestDistance = float.MaxValue;

	void Start()
	{
		tPlayer = GameObject.Find("Player").transform;
		hPowerupController = GameObject.Find("Player").GetComponent<PowerupController>();
		hElementsGenerator = GameObject.Find("Controllers").GetComponent<ElementsGenerator>();
	}

	void FixedUpdate()
	{
		float distance = Vector3.Distance(tPlayer.position, transform.position);
		nearestDistance = Mathf.Min(nearestDistance, distance);
		if (distance > nearestDistance + passedDistance)
		{
			remove();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.transform.IsChildOf(tPlayer))
		{
			hPowerupController.activatePowerup(type);
			hElementsGenerator.alterCurrentPowerupFrequency(type);
			remove();
		}
	}

	// Hidden at once, as the player's other collider may touch it in the same step.
	private void remove()
	{
		hElementsGenerator.setCollectablePlaced(false);
		gameObject.SetActive(false);
		Destroy(gameObject);
	}
}
