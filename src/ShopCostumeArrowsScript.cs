using UnityEngine;

/// <summary>
/// Attached to an arrow button in the costumes tab. It wires that button's click to the handler for
/// its direction.
/// </summary>
public class ShopCostumeArrowsScript : MonoBehaviour
{
	GameObject leftArrowButton;
	GameObject rightArrowButton;

	ShopScript 		hShopScript;
	MenuScript 		hMenuScript;

	void Start()
	{
		hShopScript = GameObject.Find("GUIGroup/MenuGroup/Shop").GetComponent<ShopScript>();
		hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
		
		leftArrowButton = GameObject.Find("GUIGroup/MenuGroup/Shop/CostumesTab").transform.Find("Buttons/Icon_LeftArrow").gameObject;
		rightArrowButton= GameObject.Find("GUIGroup/MenuGroup/Shop/CostumesTab").transform.Find("Buttons/Icon_RightArrow").gameObject;

		UIEventListener.Get(leftArrowButton).onClick += centreAdjacentItemLeft;
		UIEventListener.Get(rightArrowButton).onClick += centreAdjacentItemRight;

		// Necessary to remove one of the delegates as when the clicking code above is run, the "this" refers to the gameObject instance (which will normally
		// be just one of these arrows instances as the others are further down in the shop), and it adds both delegate methods to the EventListener.
		// Thus the view will either move left, or right on both arrows which we definitely don't want. So the bit below figures out which game object in the scene 
		// is currently running this script, and based on that, removes the conflicting delegate.
		if(gameObject == leftArrowButton)
			UIEventListener.Get(rightArrowButton).onClick -= centreAdjacentItemRight;
		else if(gameObject == rightArrowButton)
			UIEventListener.Get(leftArrowButton).onClick -= centreAdjacentItemLeft;

	}

	void centreAdjacentItemLeft(GameObject clickedArrow)
	{
		// Both handlers act only while the shop's costumes tab is the current menu.
		if(hMenuScript.getCurrentMenu() != Menus.Shop || hShopScript.getCurrentMenu() != ShopMenus.Costumes)
			return;

	}

	void centreAdjacentItemRight(GameObject clickedArrow)
	{
		if(hMenuScript.getCurrentMenu() != Menus.Shop || hShopScript.getCurrentMenu() != ShopMenus.Costumes)
			return;

	}
}
