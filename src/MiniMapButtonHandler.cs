/*
 * Sends the transform that UICamera last hit to the menu script's mini-map handler, which tells it
 * which button was tapped.
 */
using UnityEngine;

public class MiniMapButtonHandler : MonoBehaviour 
{
	private MenuScript hMenuScript;
	
	void Start () 
	{
		this.hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
	}
	
	void OnClick ()
	{
		this.hMenuScript.handlerMiniMap(UICamera.lastHit.collider.transform);
	}
}
