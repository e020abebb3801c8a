using UnityEngine;

public static class TransformExtensions
{
	/// <summary>
	/// Moves the transform to a local height, keeping its local x and z.
	/// </summary>
	public static void setLocalPosY(this Transform transform, float y)
	{
		Vector3 position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}
}
