/*
 * Routes a shop button click into the shop from whatever menu is current. Clicks are ignored while
 * a popup, the mini map, the cheat menu or a generic popup is up. From game over, challenges or
 * tasks it closes the current menu, shows the shop, opens its home page and then a target page.
 * From inside the shop, or from any other menu once the shop is shown, it passes the clicked
 * collider and menuType to ShopScript.handlerShopMenu. Every click that is not ignored plays the
 * tap sound.
 */
using UnityEngine;

public class ShopHomeButtonHandler : MonoBehaviour {
	
	public ShopMenus menuType;
	
	private ShopScript hShopScript;
	private MenuScript hMenuScript;
	private SoundController hSoundController;
	
	
	
	void Start() {
		hShopScript = GameObject.Find("GUIGroup/MenuGroup/Shop").GetComponent<ShopScript>();
		hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
		hSoundController = GameObject.Find("SoundManager").GetComponent<SoundController>();
		
	}
	
	void OnClick() {
		if(    hMenuScript.isPopupMenuActive()
			|| hMenuScript.getCurrentMenu() == Menus.MiniMap
			|| hMenuScript.getCurrentMenu() == Menus.CheatMenu
			|| hMenuScript.getCurrentMenu() == Menus.GenericPopup ) {
			return;
		}
		if(hMenuScript.getCurrentMenu() == Menus.GameOverMenu_1) {
			if( menuType != ShopMenus.Home) {
				hMenuScript.CloseMenu((int)hMenuScript.getCurrentMenu());
				hMenuScript.ShowMenu((int)Menus.Shop);
				// Home is always shown before the target page, so the target opens on top of the
				// shop's home state.
				hShopScript.ShowMenu((int)ShopMenus.Home);
				hShopScript.ShowMenu((int)menuType);
			} else {
				hMenuScript.CloseMenu((int)hMenuScript.getCurrentMenu());
				hMenuScript.ShowMenu((int)Menus.Shop);
				hShopScript.ShowMenu((int)ShopMenus.Home);
				hShopScript.ShowMenu((int)ShopMenus.Home);
			}
		} else if( hMenuScript.getCurrentMenu() == Menus.ChallengesMenu ) {
			hMenuScript.CloseMenu((int)hMenuScript.getCurrentMenu());
			hMenuScript.ShowMenu((int)Menus.Shop);
			hShopScript.ShowMenu((int)ShopMenus.Home);
			// Both Challenges and Tasks open the Powerups page whatever this button's menuType is.
			hShopScript.ShowMenu((int)ShopMenus.Powerups);
		} else if( hMenuScript.getCurrentMenu() == Menus.Tasks) {
			hMenuScript.CloseMenu((int)hMenuScript.getCurrentMenu());
			hMenuScript.ShowMenu((int)Menus.Shop);
			hShopScript.ShowMenu((int)ShopMenus.Home);
			hShopScript.ShowMenu((int)ShopMenus.Powerups);
		} else if( hMenuScript.getCurrentMenu() == Menus.Shop) {
			hShopScript.handlerShopMenu(UICamera.lastHit.collider.transform, menuType);
		} else {
			if(hMenuScript.getCurrentMenu() != Menus.Shop)
				hMenuScript.ShowMenu((int)Menus.Shop);
			hShopScript.handlerShopMenu(UICamera.lastHit.collider.transform, menuType);
		}
		hSoundController.playGUISound(GUISounds.ButtonTap);
	}

}
