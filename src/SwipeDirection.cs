/*
 * Five swipe values, with Null as zero and the default value.
 */
using UnityEngine;

public enum SwipeDirection
	{
	Null,
	Duck,
	Jump,
	Right,
	Left,
	}
