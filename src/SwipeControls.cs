using UnityEngine;

/// <summary>
/// Reads a swipe from the mouse: pressed, dragged and released.
/// </summary>
public class SwipeControls : MonoBehaviour
{
	// The shortest drag, in pixels, that counts as a swipe.
	private const float minimumSwipeDistance = 50f;

	private Vector3 swipeStartPosition;

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			swipeStartPosition = Input.mousePosition;
		}
	}

	/// <summary>
	/// The swipe that ended in this frame, else Null.
	/// </summary>
	public SwipeDirection getSwipeDirection()
	{
		if (!Input.GetMouseButtonUp(0))
		{
			return SwipeDirection.Null;
		}
		Vector3 drag = Input.mousePosition - swipeStartPosition;
		if (Mathf.Abs(drag.x) < minimumSwipeDistance && Mathf.Abs(drag.y) < minimumSwipeDistance)
		{
			return SwipeDirection.Null;
		}
		if (Mathf.Abs(drag.x) > Mathf.Abs(drag.y))
		{
			return drag.x > 0 ? SwipeDirection.Right : SwipeDirection.Left;
		}
		return drag.y > 0 ? SwipeDirection.Jump : SwipeDirection.Duck;
	}
}
