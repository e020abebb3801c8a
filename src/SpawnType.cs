/*
 * Two spawn modes, where SelectedObsticle is zero and the default value.
 */
using UnityEngine;

public enum SpawnType
	{
	SelectedObsticle,
	RandomObsticleSameType
	}
