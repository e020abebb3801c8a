/*
 * Drives the Animation components on the child objects Loop1/Visual and Loop2/Visual. Start caches
 * them at zero scale. startAnimaiton plays the intro clip and then queues the loop clip, and
 * stopAnimaiton plays the end clip.
 */
using UnityEngine;

public class VermicelliParticalEffect : MonoBehaviour {
	
	private Animation[] animList;
	
	// Use this for initialization
	void Start () 
	{
		int index = 0;
		
		animList = new Animation[2];
		
		for(index=0; index<2; index++)
		{
			animList[index] = transform.Find("Loop"+(index+1)+"/Visual").GetComponent<Animation>();
			
			animList[index].transform.localScale = Vector3.zero;
		}
	}
	
	public void startAnimaiton(){
		for (int i=0; i<animList.Length; i++) {
			animList[i].Play("ParticalLoopStart");
			animList[i].PlayQueued("ParticalLoop");
		}
		
	}
	
	public void stopAnimaiton(){
		for (int i=0; i<animList.Length; i++) {
			animList[i].Play("ParticalLoopEnd");
		}
	}
}
