/*
 * Sound groups, with Common as zero ahead of three named characters.
 */
using UnityEngine;

public enum SoundsCharacters
	{
	Common,
	Sheeda,
	Chhutki,
	Bubloo
	}
