using UnityEngine;
using System.Collections;

public class HenController : MonoBehaviour {
		
	public GameObject chickenAwayEffect;
	GameObject effect;
	PlayerController hPlayerController;
	
	// Use this for initialization
	void Start () {
		// Assumes an object named "Player" with a PlayerController exists when this starts.
		hPlayerController = GameObject.Find("Player").GetComponent<PlayerController>();
		effect = null;
	}

	void OnEnable()
	{
		PowerupController.initiateFlightBonus += initiatFlightBonus;
		PowerupController.endFlightBonus += endFlightBonus;
	}

	void OnDisable()
	{
		PowerupController.initiateFlightBonus -= initiatFlightBonus;
		PowerupController.endFlightBonus -= endFlightBonus;
	}
	
	public void initiatFlightBonus (float height) {
		// Started by name so the height is passed as an object, which is why enableFlight unboxes
		// it.
		StartCoroutine("enableFlight", height);
        //Create an emitter as a child of this game object
        effect = Instantiate(chickenAwayEffect);
        effect.transform.parent = transform;
        effect.transform.localPosition = new Vector3(0, 0, 25);
        effect.transform.localRotation = Quaternion.identity;
	}
	
    void endFlightBonus(bool shouldEndImmediately)
    {
        //Disable the bonus, stopping a rise still under way
		StopCoroutine("enableFlight");
		if(shouldEndImmediately)				disableFlightImmediately();
		else									StartCoroutine("disableFlight");
        //Destroy the cloud of chickens
        Destroy(effect);
        effect = null;
    }

	IEnumerator enableFlight (object objHeight) {
        float height = (float)objHeight;

		// Only y changes; x and z keep the values read when the rise starts.
		Vector3 transformPos = transform.localPosition;
		
		float statingHeight = transformPos.y;
		float time = 0.0f;
		
		//In order to prevent player from jumping off the ground, wait for it to fall off
        yield return new WaitForSeconds(0.5f);

		// Mathf.Lerp clamps its t to 0..1, so the rise takes about one second of accumulated fixed
		// steps from the starting height to the target; the last step lands exactly on the target.
		while(true)
		{
			//wait until next fixed update
			yield return new WaitForFixedUpdate();
			
			//Claculate the time based on the duration of the fixed update.
			time += Time.deltaTime;
			
			//update the player height
			transformPos.y = Mathf.Lerp(statingHeight, height, time);
			transform.localPosition = transformPos;
			
			//breal the loop if time exceed 1
			if(time>=1.0f)
				break;
		}

		StopCoroutine("enableFlight");
		
	}
	
	IEnumerator disableFlight () {
		
		float height = 0.0f;
		
		Vector3 transformPos = transform.localPosition;
		
		float statingHeight = transformPos.y;
		float time = 0.0f;
		
		// The glide always ends at height 0 and takes about one second, the same timing as the
		// rise.
		while(true)
		{
			//wait until next fixed update
			yield return new WaitForFixedUpdate();
			
			//Claculate the time based on the duration of the fixed update.
			time += Time.deltaTime;
			
			//update the player height
			transformPos.y = Mathf.Lerp(statingHeight, height, time);
			transform.localPosition = transformPos;
			
			//breal the loop if time exceed 1
			if(time>=1.0f)
			{
				// The player is told it has landed only after the glide reaches the ground; the
				// immediate drop never makes this call.
				hPlayerController.disableChickenAway();
				break;
			}
		}

		StopCoroutine("disableFlight");
		
	}

	void disableFlightImmediately()
	{
		Vector3 transformPos = transform.localPosition;
		transformPos.y = 0.0f;
		transform.localPosition = transformPos;
	}

}
