using UnityEngine;

//this script is used by some particle objects to get destroyed after playing their lifespan
public class DestroyThisTimed : MonoBehaviour {
	//time in seconds until this object will get destroyed after being instantiated
	public float destroyTime = 5f;
	
	void Start () 
	{
		// The countdown starts in Start, so an object spawned inactive only begins timing once it
		// is enabled.
		Destroy(this.gameObject,destroyTime);
	}
}
