/*
 * Forwards a tap on a challenges-menu button, tagged with its ChallengesMenus value, to the
 * challenges screen script and plays the tap sound.
 */
using UnityEngine;

public class ChallengesButtonHandler : MonoBehaviour {

	public ChallengesMenus menuType;

	private ChallengesScript hChallengesScript;
	private SoundController hSoundController;
	private MenuScript hMenuScript;

	void Start ()
	{
		this.hChallengesScript = GameObject.Find("GUIGroup/MenuGroup/Challenges").GetComponent<ChallengesScript>();
		this.hSoundController = GameObject.Find("SoundManager").GetComponent<SoundController>();
		this.hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
	}
	
	void OnClick()
	{
		// Taps are ignored while another menu is current, so neither the handler nor the sound
		// runs.
		if(this.hMenuScript.getCurrentMenu() != Menus.ChallengesMenu) return;

		this.hChallengesScript.handleChallengesButtonClicks(this.menuType);
		this.hSoundController.playGUISound(GUISounds.ButtonTap);
	}
}
