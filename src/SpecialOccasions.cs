/*
 * Occasion identifiers, with None as zero and the default value.
 */
using UnityEngine;

public enum SpecialOccasions
	{
	None,
	QuaidDay,
	EidFitr2014,
	Ramazan2016,
	EidFitr2016
	}
