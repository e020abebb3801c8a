/*
 * On tap, passes this button's GameOverMenuEvents value to the menu script's game-over handler,
 * which is looked up by path in Start.
 */
using UnityEngine;

public class GameOverButtonHandler : MonoBehaviour {

	public GameOverMenuEvents eventType;

	private MenuScript hMenuScript;

	// Use this for initialization
	void Start () 
	{
		this.hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
	}
	
	void OnClick ()
	{
		this.hMenuScript.handlerGameOverMenu(this.eventType);
	}
}
