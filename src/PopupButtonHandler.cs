/*
 * Passes a click on this widget to the PopupMenu under GUIGroup/MenuGroup/PopupGeneric, sending
 * the inspector-chosen ButtonEvent as an integer.
 */
using UnityEngine;

public class PopupButtonHandler : MonoBehaviour {

	public enum ButtonEvent{
		First,
		Second,
		Third,
		Blank
	}
	
	public ButtonEvent buttonEvent;
	
	PopupMenu hPopupMenu;
	
	// Use this for initialization
	void Start () 
	{
		hPopupMenu = GameObject.Find("GUIGroup/MenuGroup/PopupGeneric").GetComponent<PopupMenu>();
	}
	
	void OnClick()
	{
		hPopupMenu.buttonHandler((int)buttonEvent);
		
	}
	
}
