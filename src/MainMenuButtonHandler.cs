/*
 * Sends the transform that UICamera last hit to the menu script's main-menu handler, which tells
 * it which button was tapped.
 */
using UnityEngine;

public class MainMenuButtonHandler : MonoBehaviour 
{
	private MenuScript hMenuScript;
	
	void Start () 
	{
		this.hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
	}
	
	void OnClick ()
	{
		this.hMenuScript.handlerMainMenu(UICamera.lastHit.collider.transform);
	}
}
