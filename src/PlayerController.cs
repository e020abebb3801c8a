using UnityEngine;

/// <summary>
/// Runs the player along the tiles: forward at a rising speed, between three lanes, jumping,
/// ducking, and turning on a turn tile, all on swipes. An obstacle it cannot pass, or the wall at
/// the end of a turn tile, ends the run.
/// </summary>
public class PlayerController : MonoBehaviour
{
	private const float startForwardSpeed = 20f;
	private const float maxForwardSpeed = 40f;
	private const float forwardAcceleration = 0.2f;
	private const float lanePositionThreshold = 3f;
	private const float laneChangeSpeed = 20f;
	private const float jumpDuration = 0.7f;
	private const float jumpHeight = 3f;
	private const float duckDuration = 0.8f;
	// How far past a turn tile's middle the player can run before meeting its wall.
	private const float deadEndDistance = 8f;
	// How long a revived player passes through obstacles.
	private const float reviveSafeTime = 2f;
	// How fast the player rises to the hen's height and comes down again.
	private const float flightSpeed = 15f;

	private Directions currentDirection = Directions.North;
	private Directions previousDirection = Directions.North;
	private PatchController.Patch currentPatch;
	// A point of the centre line being run.
	private Vector3 lineOrigin;
	private int currentLane = (int)Lanes.Center;
	private float lateralOffset;
	private float forwardSpeed = startForwardSpeed;
	private bool isRunning = false;
	private float jumpStartTime = -100;
	private float duckStartTime = -100;
	private float safeUntil;
	private bool hasPendingTurn = false;
	private Directions pendingTurn;
	private bool headstartActive = false;
	private float headstartStartTime;
	private float headstartDuration;
	private bool cheatFullSpeedEnabled = false;
	private float speedBeforeHeadstart;
	private Vector3 startPosition;

	private Transform tCharacterGroup;
	private GameObject goCharacterModel;
	private GameObject goHen;

	private SwipeControls hSwipeControls;
	private GameController hGameController;
	private InGameController hInGameController;
	private PatchController hPatchController;
	private PowerupController hPowerupController;
	private ElementsGenerator hElementsGenerator;
	private HUDController hHUDController;
	private MissionsController hMissionsController;

	void Awake()
	{
		startPosition = transform.position;
		lineOrigin = startPosition;
		tCharacterGroup = transform.Find("CharacterGroup");
		goHen = transform.Find("Hen").gameObject;
		hSwipeControls = GetComponent<SwipeControls>();
		hGameController = GetComponent<GameController>();
		hInGameController = GetComponent<InGameController>();
		hPatchController = GetComponent<PatchController>();
		hPowerupController = GetComponent<PowerupController>();
		hMissionsController = GetComponent<MissionsController>();
	}

	void Start()
	{
		hElementsGenerator = GameObject.Find("Controllers").GetComponent<ElementsGenerator>();
		hHUDController = GameObject.Find("GUIGroup/HUDGroup").GetComponent<HUDController>();
		instantiateCharacterPrefab(hGameController.instantiateCharacter(hGameController.getCurrentCharacterSkin().ID));
	}

	void Update()
	{
		if (!isRunning || hInGameController.isGamePaused())
		{
			return;
		}
		SwipeDirection swipe = hSwipeControls.getSwipeDirection();
		if (swipe == SwipeDirection.Left || swipe == SwipeDirection.Right)
		{
			if (!requestTurn(swipe))
			{
				currentLane = (int)Mathf.Clamp(currentLane + (swipe == SwipeDirection.Right ? 1 : -1), (int)Lanes.Left, (int)Lanes.Right);
			}
		}
		else if (swipe == SwipeDirection.Jump)
		{
			jumpStartTime = Time.time;
			duckStartTime = -100;
			hMissionsController.incrementMissionCount(MissionTypes.Jump);
		}
		else if (swipe == SwipeDirection.Duck)
		{
			duckStartTime = Time.time;
			jumpStartTime = -100;
			hMissionsController.incrementMissionCount(MissionTypes.Duck);
		}
	}

	void FixedUpdate()
	{
		if (!isRunning || hInGameController.isGamePaused())
		{
			return;
		}
		if (headstartActive && getHeadstartProgressPercentage() >= 100)
		{
			headstartActive = false;
			forwardSpeed = speedBeforeHeadstart;
		}
		forwardSpeed = cheatFullSpeedEnabled || headstartActive ? maxForwardSpeed : Mathf.Min(maxForwardSpeed, forwardSpeed + forwardAcceleration * Time.deltaTime);
		ProdDebug.setPlayerSpeed(forwardSpeed);

		// The hen carries the player up while ChickenAway lasts.
		Vector3 height = tCharacterGroup.localPosition;
		float targetHeight = hPowerupController.isPowerupActive(Powerups.ChickenAway) ? PowerupController.flightHeight : 0;
		height.y = Mathf.Abs(targetHeight - height.y) <= flightSpeed * Time.deltaTime ? targetHeight : height.y + Mathf.Sign(targetHeight - height.y) * flightSpeed * Time.deltaTime;
		tCharacterGroup.localPosition = height;

		Vector3 forward = getCurrentForwardUnitVector();
		Vector3 position = transform.position + forward * forwardSpeed * Time.deltaTime;

		if (hasPendingTurn && distancePastMiddle(position) >= 0)
		{
			turn();
			return;
		}

		float targetOffset = currentLane * lanePositionThreshold;
		float step = laneChangeSpeed * Time.deltaTime;
		lateralOffset = Mathf.Abs(targetOffset - lateralOffset) <= step ? targetOffset : lateralOffset + Mathf.Sign(targetOffset - lateralOffset) * step;

		float along = Vector3.Dot(position - lineOrigin, forward);
		position = lineOrigin + forward * along + rightOf(currentDirection) * lateralOffset;
		position.y = lineOrigin.y + jumpOffset();
		transform.position = position;
		hHUDController.addDistance(forwardSpeed * Time.deltaTime);

		if (currentPatch != null && currentPatch.getActualType() != PatchTypes.Straight && !isExit(currentDirection) && distancePastMiddle(position) > deadEndDistance)
		{
			crash();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// A revived player, a headstart and the rickshaw ride go through obstacles.
		if (!isRunning || Time.time < safeUntil || headstartActive || hPowerupController.isPowerupActive(Powerups.RickshawRider))
		{
			return;
		}
		ObstacleProperties obstacle = other.GetComponent<ObstacleProperties>();
		if (obstacle != null && !canPass(obstacle.obstacleType))
		{
			// Obstacles named after a kind of the collision events report it.
			AnalyticsEvents collision;
			if (System.Enum.TryParse("Collision" + other.name.Replace("(Clone)", ""), out collision))
			{
				AnalyticsController.LogEvent(collision.ToString());
			}
			crash();
		}
	}

	/// <summary>
	/// Whether the move under way passes an obstacle of this type: jump over, duck under, either,
	/// or none, for one the player must go round by changing lane.
	/// </summary>
	public bool canPass(ObstacleType type)
	{
		switch (type)
		{
			case ObstacleType.JumpOnly:
				return isJumping();
			case ObstacleType.SlideOnly:
				return isDucking();
			case ObstacleType.JumpAndSlide:
				return isJumping() || isDucking();
			default:
				return false;
		}
	}

	private bool isJumping()
	{
		return Time.time - jumpStartTime < jumpDuration;
	}

	private bool isDucking()
	{
		return Time.time - duckStartTime < duckDuration;
	}

	private float jumpOffset()
	{
		return isJumping() ? jumpHeight * Mathf.Sin(Mathf.PI * (Time.time - jumpStartTime) / jumpDuration) : 0;
	}

	#region directions and turns
	private static Vector3 forwardOf(Directions direction)
	{
		switch (direction)
		{
			case Directions.North: return new Vector3(0, 0, 1);
			case Directions.South: return new Vector3(0, 0, -1);
			case Directions.East: return new Vector3(1, 0, 0);
			default: return new Vector3(-1, 0, 0);
		}
	}

	private static Vector3 rightOf(Directions direction)
	{
		Vector3 forward = forwardOf(direction);
		return new Vector3(forward.z, 0, -forward.x);
	}

	private static Directions turnedTo(Directions direction, SwipeDirection side)
	{
		Directions[] clockwise = { Directions.North, Directions.East, Directions.South, Directions.West };
		int index = System.Array.IndexOf(clockwise, direction);
		return clockwise[(index + (side == SwipeDirection.Right ? 1 : 3)) % 4];
	}

	// How far the position is past the current tile's middle, along the run.
	private float distancePastMiddle(Vector3 position)
	{
		Vector3 middle = currentPatch.tMidNode.position;
		return Vector3.Dot(position - middle, getCurrentForwardUnitVector());
	}

	// Whether the current tile has a way out in the direction.
	private bool isExit(Directions direction)
	{
		foreach (Transform tEnd in new[] { currentPatch.tEndNode_1, currentPatch.tEndNode_2 })
		{
			if (tEnd == null)
			{
				continue;
			}
			Vector3 way = tEnd.position - currentPatch.tMidNode.position;
			way.y = 0;
			if (Vector3.Dot(way / way.magnitude, forwardOf(direction)) > 0.9f)
			{
				return true;
			}
		}
		return false;
	}

	// A side swipe on a turn tile, before its wall, turns the player there at the tile's middle.
	private bool requestTurn(SwipeDirection side)
	{
		Directions target = turnedTo(currentDirection, side);
		if (currentPatch == null || currentPatch.getActualType() == PatchTypes.Straight || !isExit(target) || distancePastMiddle(transform.position) > deadEndDistance)
		{
			return false;
		}
		pendingTurn = target;
		hasPendingTurn = true;
		return true;
	}

	private void turn()
	{
		Vector3 middle = currentPatch.tMidNode.position;
		previousDirection = currentDirection;
		currentDirection = pendingTurn;
		hasPendingTurn = false;
		lineOrigin = middle;
		currentLane = (int)Lanes.Center;
		lateralOffset = 0;
		transform.position = new Vector3(middle.x, transform.position.y, middle.z);
		transform.rotation = Quaternion.LookRotation(getCurrentForwardUnitVector());
		hMissionsController.incrementMissionCount(currentDirection == turnedTo(previousDirection, SwipeDirection.Left) ? MissionTypes.TurnLeft : MissionTypes.TurnRight);
		hPatchController.handlePlayerTurn();
	}
	#endregion

	#region run
	public void startRunning()
	{
		isRunning = true;
		hElementsGenerator.setPlayerCharacterReferenceForCurrencyUnits(goCharacterModel);
	}

	private void crash()
	{
		isRunning = false;
		hasPendingTurn = false;
		headstartActive = false;
		hPowerupController.endChickenAwayOnCrash();
		hInGameController.handlePlayerDeath();
	}

	/// <summary>
	/// Runs on, passing through obstacles for a moment; a player stopped by a turn tile's wall
	/// takes its way out.
	/// </summary>
	public void revive()
	{
		safeUntil = Time.time + reviveSafeTime;
		jumpStartTime = -100;
		duckStartTime = -100;
		if (currentPatch != null && currentPatch.getActualType() != PatchTypes.Straight && !isExit(currentDirection))
		{
			pendingTurn = isExit(turnedTo(currentDirection, SwipeDirection.Right)) ? turnedTo(currentDirection, SwipeDirection.Right) : turnedTo(currentDirection, SwipeDirection.Left);
			turn();
		}
		isRunning = true;
	}

	/// <summary>
	/// Back at the start, heading north, for a new run.
	/// </summary>
	public void Restart()
	{
		isRunning = false;
		transform.position = startPosition;
		transform.rotation = Quaternion.identity;
		lineOrigin = startPosition;
		currentDirection = Directions.North;
		previousDirection = Directions.North;
		currentLane = (int)Lanes.Center;
		lateralOffset = 0;
		forwardSpeed = startForwardSpeed;
		jumpStartTime = -100;
		duckStartTime = -100;
		hasPendingTurn = false;
		headstartActive = false;
		currentPatch = null;
		tCharacterGroup.localPosition = Vector3.zero;
	}

	public void updatePatchTile(PatchController.Patch patch)
	{
		if (patch != currentPatch)
		{
			hasPendingTurn = false;
		}
		currentPatch = patch;
		lineOrigin = patch.tMidNode.position;
	}
	#endregion

	#region queries
	public Directions getCurrentDirection()
	{
		return currentDirection;
	}

	public Directions getPreviousDirection()
	{
		return previousDirection;
	}

	public Vector3 getCurrentForwardUnitVector()
	{
		return forwardOf(currentDirection);
	}

	public float getLanePositionThreshold()
	{
		return lanePositionThreshold;
	}

	public float getCurrentForwardSpeed()
	{
		return forwardSpeed;
	}

	public float getStartForwardSpeed()
	{
		return startForwardSpeed;
	}

	public GameObject getPlayerHen()
	{
		return goHen;
	}

	public bool isHeadstartActive()
	{
		return headstartActive;
	}

	public float getHeadstartProgressPercentage()
	{
		return headstartActive ? Mathf.Clamp((Time.time - headstartStartTime) / headstartDuration * 100f, 0, 100) : 0;
	}

	/// <summary>
	/// A fast start for the given seconds: full speed through obstacles.
	/// </summary>
	public void startHeadstart(float duration)
	{
		speedBeforeHeadstart = forwardSpeed;
		headstartActive = true;
		headstartStartTime = Time.time;
		headstartDuration = duration;
	}

	public bool getIsCheatFullSpeedEnabled()
	{
		return cheatFullSpeedEnabled;
	}

	public void setIsCheatFullSpeedEnabled(bool state)
	{
		cheatFullSpeedEnabled = state;
	}
	#endregion

	/// <summary>
	/// Puts a new character model in the player's place.
	/// </summary>
	public void instantiateCharacterPrefab(GameObject goModel)
	{
		if (goCharacterModel != null)
		{
			Destroy(goCharacterModel);
		}
		goCharacterModel = goModel;
		goModel.transform.parent = tCharacterGroup;
		goModel.transform.localPosition = Vector3.zero;
		goModel.transform.localEulerAngles = Vector3.zero;
	}

	public void disableChickenAway()
	{
		hPowerupController.deactivatePowerup(Powerups.ChickenAway);
	}
}
