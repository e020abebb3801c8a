/*
 * Pulses the object's scale between its starting size and half of it, easing toward each target
 * every physics step.
 */
using UnityEngine;

public class SphereSizePulse : MonoBehaviour {
	
	public float speed=1.0f;
	Vector3 defaultScale;
	bool reduceSize = true;
	// Use this for initialization
	void Start () {
		defaultScale = transform.localScale;
	}

	void FixedUpdate () {

		if (reduceSize) {
			transform.localScale = Vector3.Lerp (transform.localScale, defaultScale / 2, Time.deltaTime * speed);
			// Lerp only approaches its target and never reaches it, so the 0.1 margin is needed to
			// flip direction. For example, with a starting x of 2 it reverses once x is at or
			// below 1.1.
			if (transform.localScale.x <= (defaultScale.x / 2) + 0.1f) {
				reduceSize = false;
			}
		} else {
			transform.localScale = Vector3.Lerp (transform.localScale, defaultScale, Time.deltaTime * speed);
			if (transform.localScale.x >= defaultScale.x - 0.1f) {
				reduceSize = true;
			}
		}

	
	
	}
}
