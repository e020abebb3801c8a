/*
 * Walks a splash character across the screen and then starts loading. StartMoving snapshots the
 * position and plays the walk clip. FixedUpdate then interpolates x over movementDuration seconds,
 * and when the time is up it disables itself and tells LoadGame on the grandparent to continue.
 */
using UnityEngine;

public class SplashScreenCharacterScript : MonoBehaviour {
	
	public float movementDuration = 4.0f;
	/// <summary>
	/// 0 is idle, 1 is moving, and 2 is finished and waiting to hand off.
	/// </summary>
	private int MovingPropState;
	
	private Vector3 initialPosition;
	private Vector3 finalPosition;
	
	private float startTime;
	private float endTime;
	
	void Init()
	{
		MovingPropState = 0;
		
		initialPosition = transform.position;
		Vector3 finalPosition = initialPosition;
		// The x value is mirrored across zero, so x = 5 moves to x = -5.
		finalPosition.x = finalPosition.x * (-1);
		this.finalPosition = finalPosition;
		transform.Find("Visual").GetComponent<Animation>().enabled = true;
	}

	public void StartMoving()
	{
		Init();
		
		transform.Find("Visual").GetComponent<Animation>().Play("walk");
		startTime = Time.time;
		MovingPropState = 1;
	}

	void FixedUpdate()
	{
		if(MovingPropState == 1)
		{
			// The clamped fraction stops overshoot. With a duration of 4, at 2 s the fraction is
			// 0.5, so x is halfway.
			float currentX = Mathf.Lerp(initialPosition.x, finalPosition.x, Mathf.Clamp01((Time.time - startTime)/movementDuration));
			
			Vector3 movementVector = transform.position;
			movementVector.x = currentX;
			transform.position = movementVector;
			
			if((Time.time - startTime) >= movementDuration)
			{
				MovingPropState = 2;
			}
		}
		else
		if(MovingPropState == 2)
		{
			// Disabling stops FixedUpdate, so StartLoadingComicOrGame runs only once.
			this.enabled = false;
			
			transform.parent.parent.GetComponent<LoadGame>().StartLoadingComicOrGame();
		}
	}

}
