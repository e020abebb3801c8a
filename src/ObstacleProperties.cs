using UnityEngine;

public class ObstacleProperties : MonoBehaviour {

	/// <summary>
	/// Check this to indicate this is moving obstacle
	/// </summary>
	public bool isMovingObstacle;


	/// <summary>
	/// how difficult is to avoid the obstacle - Based on Lanes covered and the language geoemtry.
	/// </summary>
	public ObstacleDificulty obstacleDifficulty;

	/// <summary>
	/// Indicating the lanes which are covered by this obstacle. 
	/// The patch should ideally have atleast one lane unobstructed.
	/// </summary>
	public LanesCovered lanesCovered;

	/// <summary>
	/// Obstacle type, this is for maintaining the frquency of the same obstacle on both sides
	/// </summary>
	public ObstacleType obstacleType;

	/// <summary>
	/// Substitute prop (on certain dates) are configured below.
	/// e.g. On valenaties day, replace all the man with womans.
	/// </summary>
	public SpecialOccasions substituteGameObjectDates;
	/// <summary>
	/// Paired with substituteGameObjectDates, this is the object used in place of this obstacle on
	/// those occasions.
	/// </summary>
	public GameObject specialOccasionSubstituteGameObject;


	/// <summary>
	/// Type: Pedestrian, Vehicle etc
	/// </summary>
	public SpawnType spawnType;

	/// <summary>
	/// Hidden from the inspector and fixed at 1 unless code sets it.
	/// </summary>
	[HideInInspector]
	public int spoolSize = 1;
}
