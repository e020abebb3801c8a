using UnityEngine;

/// <summary>
/// Patch properties.
/// </summary>
public class PatchProperties : MonoBehaviour {

	/// <summary>
	/// The type of the patch - Turns left, Turns right, Open road
	/// </summary>
	public PatchTypes patchType;

	/// <summary>
	/// The landmark associated with the patch
	/// </summary>
	public Landmarks landmarkAssociation;

}
