/*
 * Tells the menu script's message popup handler that this button was tapped; no data is passed
 * with the call.
 */
using UnityEngine;

public class MessagePopupButtonHandler : MonoBehaviour {

	private MenuScript hMenuScript;
	
	// Use this for initialization
	void Start () 
	{
		this.hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
	}
	
	void OnClick ()
	{
		this.hMenuScript.handlerMessagePopup();
	}
}
