/*
 * Reports each click to the HUD controller along with this button's utility value.
 */
using UnityEngine;

public class UtilityHUDButton : MonoBehaviour {	

	public Utilities utility;

	private HUDController hHUDController;

	void Start() {
		hHUDController = GameObject.Find("GUIGroup/HUDGroup").GetComponent<HUDController>();
	}

	void OnClick() {
		hHUDController.handlerUtilityButtons(utility);
	}
}
