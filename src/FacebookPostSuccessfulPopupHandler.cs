/*
 * On tap, passes this popup button's ExitGameOptions value to the menu script's exit-game popup
 * handler, the same route ExitGamePopupHandler uses.
 */
using UnityEngine;

public class FacebookPostSuccessfulPopupHandler : MonoBehaviour {

	public ExitGameOptions option;
	
	private MenuScript hMenuScript;
	
	// Use this for initialization
	void Start () 
	{
		this.hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
	}
	
	void OnClick ()
	{
		this.hMenuScript.handlerExitGamePopup(this.option);
	}
}
