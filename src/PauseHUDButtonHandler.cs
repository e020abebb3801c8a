/*
 * Handles the pause button on the in-game HUD. Start shifts the button left by the menu script's
 * resolution factor. A tap pauses the game only when play is running and no headstart is active.
 */
using UnityEngine;

public class PauseHUDButtonHandler : MonoBehaviour 
{	
	private MenuScript hMenuScript;
	private InGameController hInGameController;
	private PlayerController hPlayerController;

	void Start () 
	{
		this.hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
		this.hInGameController = GameObject.Find("Player").GetComponent<InGameController>();
		this.hPlayerController = GameObject.Find("Player").GetComponent<PlayerController>();
		
		// Anchor the pause menu to the corner of the screen
		this.transform.localPosition = new Vector3(this.transform.localPosition.x - this.hMenuScript.getResolutionFactor(),
			this.transform.localPosition.y,
			this.transform.localPosition.z);
	}
	
	void OnClick()
	{
		// Taps during a pause or an active headstart do nothing, so pauseGame is never called
		// twice in a row from here.
		if(!this.hInGameController.isGamePaused() && !this.hPlayerController.isHeadstartActive())
		{
			this.hInGameController.pauseGame();
		}
	}
}
