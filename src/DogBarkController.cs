using UnityEngine;

/// <summary>
/// small script used to play a dog bark sound now and then
/// </summary>
public class DogBarkController : MonoBehaviour
{
	SoundController hSoundController;
	MenuScript hMenuScript;

	void Start () 
	{
		hSoundController = GameObject.Find("SoundManager").GetComponent<SoundController>();
		hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
	}

	void playDogBarkEffect ()
	{
		// Integer Random.Range(0,10) returns 0 to 9, so a bark plays on about one call in ten, and
		// only with no menu open.
		if (hMenuScript.getCurrentMenu() == MenuEnum.HIDDEN_NONE && Random.Range(0,10)==1)
		{
			hSoundController.playEnvironmentSound(EnvironmentSounds.DogBark);
		}
	}
}
