using UnityEngine;

/// <summary>
/// Forwards a revive menu click together with the transform that was hit, so the menu can tell
/// which button sent it.
/// </summary>
public class ReviveButtonHandler : MonoBehaviour {
	
	// Local variables
	MenuScript hMenuScript;
	
	// Use this for initialization
	void Start () 
	{
		// Grab script references
		this.hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
	}
	
	/// <summary>
	/// Relies on UICamera.lastHit being the hit that raised this click; it is read at click time,
	/// not cached.
	/// </summary>
	void OnClick()
	{
		// Tell the menuHandler what button sent the event and what to close
		hMenuScript.handlerReviveMenu(UICamera.lastHit.collider.transform);
	}
}
