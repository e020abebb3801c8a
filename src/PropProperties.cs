using UnityEngine;

/// <summary>
/// Unlike the element and obstacle classes, spoolSize here shows in the inspector and has no
/// initial value, so it is 0 unless set per prefab.
/// </summary>
public class PropProperties : MonoBehaviour {

	/// <summary>
	/// The quality. (High, Low, None)
	/// </summary>
	public Quality quality;

	/// <summary>
	/// In the case where multiple prefabs are to be spawned together, i.e
	/// Multiple flyover support piles, we set the spool size property, which 
	/// tells the system how many prefabs to group together to form the prop.
	/// </summary>
	public int spoolSize;

	/// <summary>
	/// The type of the prop. A lot of ques are taken from this to determine, 
	/// where do8 we spawn this prop, if the prop is a PRE-Requisite or the prop a
	/// rewards spawner.
	/// </summary>
	public PropType type;

	/// <summary>
	/// Values compared against current system date. If case of a match,
	/// the prop corresponding typeValue gets spawned, otherwise, it is left out.
	/// </summary>
	public SpecialOccasions dateSensitivity;

	/// <summary>
	/// Substitute prop (on certain dates) are configured below.
	/// </summary>
	public SpecialOccasions substituteGameObjectDates;
	/// <summary>
	/// Paired with substituteGameObjectDates, this is the object used in place of this prop on
	/// those dates.
	/// </summary>
	public GameObject specialOccasionSubstituteGameObject;
}
