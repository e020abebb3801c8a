/*
 * Reports boundary crossings: when the player's landmark collider touches this object, it sends
 * this boundary's two configured landmarks to the player's LandmarksController.
 */
using UnityEngine;

public class LandmarksCollisionHandler : MonoBehaviour
{
	public Landmarks landmarkOneSide;
	public Landmarks landmarkOtherSide;
	LandmarksController hLandmarksController;
	PlayerLandmarkCollider hPlayerLandmarkCollider;
	
	void Start()
	{
		// These lookups need objects at exactly these scene paths, or GetComponent is called on
		// null.
		hLandmarksController =GameObject.Find("Player").GetComponent<LandmarksController>(); 
		hPlayerLandmarkCollider =GameObject.Find("Player/CharacterGroup/Colliders/PlayerLandmarkCollider").GetComponent<PlayerLandmarkCollider>(); 
	}

	void OnCollisionEnter(Collision theCollision)
	{
		// Matching the cached instance ignores all other colliders.
		if(theCollision.gameObject.GetComponent<PlayerLandmarkCollider>()==hPlayerLandmarkCollider)
		{
			hLandmarksController.landmarkStateChange(new LandmarkChange(landmarkOneSide,landmarkOtherSide));			
		}
	}

}
