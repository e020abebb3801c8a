/*
 * Sends the transform that UICamera last hit to the pause menu script, but only if that script was
 * found in Start.
 */
using UnityEngine;

public class PauseMenuButtonHandler : MonoBehaviour 
{
	private PauseMenuScript hPauseMenuScript;

	void Start () 
	{
		this.hPauseMenuScript = GameObject.Find("GUIGroup/MenuGroup/Pause").GetComponent<PauseMenuScript>();
	}

	void OnClick()
	{
		// The component check skips the call if the Pause object had no PauseMenuScript.
		if(this.hPauseMenuScript) this.hPauseMenuScript.handlerPauseMenu(UICamera.lastHit.collider.transform);
	}
}
