using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it sync its rectangle to the specified region of the screen.
/// This works in a single-camera setup, assuming that your scene objects are set up to the correct layers.
/// </summary>

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Falls back to the main camera only when none is assigned; the projection needs a source
	/// camera.
	/// </summary>
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so the bottom-right point gives the rect's y. With tl
			// (100,500), br (300,200) on 1000x1000 the rect is (0.1, 0.2, 0.2, 0.3).
			Rect rect = new Rect(
				tl.x / Screen.width,
				br.y / Screen.height,
				(br.x - tl.x) / Screen.width,
				(tl.y - br.y) / Screen.height);

			float size = fullSize * rect.height;

			// Assigns only on change.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
