/*
 * A two-state switch where OFF is zero and the default.
 */
using UnityEngine;

public enum RadioButtonState
	{
	OFF, ON
	}
