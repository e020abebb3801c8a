/*
 * Utility kinds, plus a record of one utility's cost, owned count and upgrade value.
 */
using UnityEngine;

public enum Utilities
	{
	Headstart,
	ScoreBooster
	}

public struct Utility
	{
	public int		cost;
	public int		ownedCount;
	public float	upgradeValue;
	}
