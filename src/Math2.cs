using UnityEngine;

public static class Math2
{
	private const float smallValue = 0.0001f;

	/// <summary>
	/// Sets the components that are only float noise, such as 1e-7 from the level files, to 0.
	/// </summary>
	public static Vector3 pruneSmallValues(Vector3 v)
	{
		return new Vector3(Mathf.Abs(v.x) < smallValue ? 0 : v.x, Mathf.Abs(v.y) < smallValue ? 0 : v.y, Mathf.Abs(v.z) < smallValue ? 0 : v.z);
	}
}
