/*
 * Two menu choices, where Revive is zero and Skip is one.
 */
using UnityEngine;

public enum ReviveMenuEvents
	{
	Revive, Skip
	}
