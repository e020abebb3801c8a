using UnityEngine;

/// <summary>
/// This is a substitute for certain special powerups for just a certain period of time
/// </summary>
[System.Serializable]
public class SubstitutePowerUpElements 
{
	/// <summary>
	/// The class is Serializable, so these fields can be edited in the Inspector inside another
	/// component.
	/// </summary>
	public SpecialOccasions activeDates; //the substitution for this powerup collection is only available in the temporal range set here.
	public GameObject[] powerUpObjectsArray; // array with the replacement powerups
}
