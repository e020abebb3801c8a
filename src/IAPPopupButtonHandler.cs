/*
 * Maps a tap on an IAP popup button to a call on the menu script's IAP handler: true for Buy,
 * false for Cancel.
 */
using UnityEngine;

public class IAPPopupButtonHandler : MonoBehaviour {

	public enum ButtonEvent
	{
		Buy = 0,
		Cancel,
	};
	
	public ButtonEvent buttonEvent;
	
	private MenuScript hMenuScript;
	
	void Start () 
	{
		this.hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
	}
	
	void OnClick () 
	{
		// handle button click
		if(this.buttonEvent == ButtonEvent.Buy)
		{
			this.hMenuScript.handlerIAPPopupMenu(true);
		}
		else
		{
			this.hMenuScript.handlerIAPPopupMenu(false);
		}
	}
}
