using UnityEngine;

public class ElementProperties : MonoBehaviour {

	/// <summary>
	/// The element.
	/// </summary>
	public ElementType elementType;

	/// <summary>
	/// Hidden from the inspector, so every element keeps the value of 1 unless code changes it.
	/// </summary>
	[HideInInspector]
	public int spoolSize = 1;
}
