/*
 * Tutorial stages, with Inactive as zero and the default value.
 */
using UnityEngine;

public enum TutorialStages
	{
	Inactive,
	Jump,
	Duck,
	Strafe,
	Turn
	}
