/*
 * Holds the two landmarks that lie on either side of one boundary.
 */
using UnityEngine;

public struct LandmarkChange {
	public Landmarks colliderOne;
	public Landmarks colliderOther;
	public LandmarkChange(Landmarks first,Landmarks second)
	{
		colliderOne=first;
		colliderOther=second;
	}
}
