/*
 * Drives one costume item in the shop. Each item owns its own labels, buy button and background
 * inside its Group_1 child, and shows its skin on a shared character preview. References are
 * gathered lazily by getComponentReferences, which Init, maximizeCostumeItem and
 * setCurrentItemActive can each trigger, so the item works whichever of them runs first.
 * Maximising an item collapses its sibling items, makes its skin the shop's active one and
 * re-instantiates accessories. Buying or equipping goes through GameController and
 * CharactersTabScript, then saves with PlayerPrefs2.
 */
using UnityEngine;

public class ShopCostumeScript : MonoBehaviour
{
	public int costumeIndex;

	int iBackgroundFactor = 26;

	CharacterSkin skinInfo;

	/// <summary>
	/// Set by maximizeCostumeItem; OnClick skips items that are already expanded.
	/// </summary>
	bool itemMaximized;

	GameObject group1;
	GameObject group2;
	UISprite background;

	Transform maximizeButton;
	GameObject buyEquipButton;
	UILabel uilCost;
	UILabel uilDescription;
	GameObject charactersTab;
	UILabel  uilSkinName;
	UILabel uilButton;
	Transform tCharacterParent;
	GameObject leftArrowButton;
	GameObject rightArrowButton;
	UISprite[] uisCurrencyIcon;
	UISprite uisIcon;

	BoxCollider colliderClickableArea;
	Vector3 clickableAreaInitialSize;
	Vector3 clickableAreaInitialCentre;

	/// <summary>
	/// Guards the lazy lookup, so the Find calls and the first displayCostumeInfo run once per
	/// item.
	/// </summary>
	bool bComponentReferencesObtained = false;

	MenuScript 	 hMenuScript;
	ShopScript 	 hShopScript;
	GameController hGameController;
	PlayerController hPlayerController;
	MissionsController hMissionsController;
	CharactersTabScript hCharactersTabScript;

	void getComponentReferences()
	{
		hMenuScript 	= GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
		hShopScript 	= GameObject.Find("GUIGroup/MenuGroup/Shop").GetComponent<ShopScript>();
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		hPlayerController = GameObject.Find("Player").GetComponent<PlayerController>();
		hMissionsController = GameObject.Find("Player").GetComponent<MissionsController>();

		group1 = transform.Find("Group_1").gameObject;
		background = group1.transform.Find("Background").GetComponent<UISprite>();
		buyEquipButton = group1.transform.Find("Button_Buy").gameObject;
		uilSkinName = group1.transform.Find("Text_ItemName").GetComponent<UILabel>();
		uilDescription = group1.transform.Find("Text_Description").GetComponent<UILabel>();
		uilButton = group1.transform.Find("Button_Buy/Label").GetComponent<UILabel>();
		uilCost = group1.transform.Find("CostGroup/Text_Currency").GetComponent<UILabel>();
		uisCurrencyIcon = new UISprite[2];
		uisCurrencyIcon[0] = group1.transform.Find("CostGroup/Icon_Coin").GetComponent<UISprite>();
		uisCurrencyIcon[1] = group1.transform.Find("CostGroup/Icon_Ball").GetComponent<UISprite>();

		charactersTab = GameObject.Find("GUIGroup/MenuGroup/Shop/CharactersTab");
		hCharactersTabScript = charactersTab.GetComponent<CharactersTabScript>();

		// A parent passed to Init wins. Otherwise the char group is found by this item's costume.
		if(tCharacterParent == null)
		{
			// Picks the preview slot by the costume's character. For example, a skin whose
			// characterID is 3 resolves to scaleGroup/CharGroup/char3.
			tCharacterParent = charactersTab.transform.Find("scaleGroup/CharGroup/char" + hGameController.getCharacterSkin(costumeIndex).characterID);
		}

		uisIcon = group1.transform.Find("Icon_Costume").GetComponent<UISprite>();

		// The skin is re-read from GameController by costumeIndex, so the record shown is the
		// controller's even when Init passed one in.
		skinInfo = hGameController.getCharacterSkin(costumeIndex);
		displayCostumeInfo();
		uisIcon.spriteName = skinInfo.iconName;

		bComponentReferencesObtained = true;
	}

	/// <summary>
	/// costumeIndex and the parent are set before the lookup, because getComponentReferences reads
	/// both. An item that is already equipped starts expanded, which also makes it the shop's
	/// active skin.
	/// </summary>
	public void Init(CharacterSkin skin, Transform tParent = null)
	{
		tCharacterParent = tParent;
		skinInfo 		= skin;
		itemMaximized 	= false;
		costumeIndex	= skinInfo.ID;

		if(!bComponentReferencesObtained)
			getComponentReferences();

		if(skinInfo.ownershipState == OwnershipState.Equipped)
			maximizeCostumeItem(true);

		UIEventListener.Get(buyEquipButton).onClick += buyOrEquipSkin;

	}

	void OnClick()
	{
		// Only reacts on the shop's characters page; a click on an item that is already expanded
		// does nothing.
		if(hMenuScript.getCurrentMenu() != Menus.Shop || hShopScript.getCurrentMenu() != ShopMenus.Characters)
			return;

		if(!itemMaximized)
		{
			maximizeCostumeItem(true);
		}
	}
	
	public void maximizeCostumeItem(bool state)
	{
		if(!bComponentReferencesObtained)
		{
			getComponentReferences();
		}

		if(state == true)
		{
			// Walks every sibling under the same parent and collapses each other costume item.
			// Collapsing with false never walks siblings, so this does not recurse.
			// displayCostumeInfo sets a sibling's background from its ownership, but the false
			// call that follows then forces that background to the unselected colour.
			foreach(Transform child in transform.parent)
			{
				ShopCostumeScript scriptToSearch = child.GetComponent<ShopCostumeScript>();
				if(scriptToSearch != null && scriptToSearch.costumeIndex != costumeIndex)
				{
					child.GetComponent<ShopCostumeScript>().displayCostumeInfo();
					child.GetComponent<ShopCostumeScript>().maximizeCostumeItem(false);
				}
			}

			// Skipped when this skin is already active, which avoids re-running the accessory
			// reset and the preview on a repeat click.
			if(hShopScript.getCostumesMenuActiveSkin() != costumeIndex)
				setActiveSkinItem(costumeIndex);
			itemMaximized = state;
		}
		else if(state == false)
		{
			itemMaximized = state;
		}

		setBackground(state);
	}



	// Equiping a costume item with accessories will unequip all the accessoiries that a player was previously using. Thus, a player will always
	// have a single costume equipped. Currently this can only be done when in the Costumes tab because there's no way of "removing" an accessory when 
	// in the player appatel menu (you either replace them, or unlock them for free when you purchhase a new costume). Hence, skins don't even track particular
	// accessories.
	public void setActiveSkinItem(int givenSkinNumber)
	{
		// Accessories are cleared first. Then the preview is shown and the shop's active skin is
		// recorded, and only after that are the skin's accessories instantiated.
		hShopScript.deactivateAllAccessories();

		setCurrentItemActive();

		hShopScript.setCostumesMenuActiveSkin(costumeIndex);
		hCharactersTabScript.instantiateSkinAccessories();
	}

	void buyOrEquipSkin(GameObject button)
	{
		if(hMenuScript.getCurrentMenu() != Menus.Shop || hShopScript.getCurrentMenu() != ShopMenus.Characters)
		{
			return;
		}

		// An Equipped skin falls through both branches, but it is still saved and the item is
		// re-expanded at the end.
		if(skinInfo.ownershipState == OwnershipState.Owned)
		{
			hGameController.updateEquippedCharacterSkin(costumeIndex);
			hCharactersTabScript.EquipSelectedCharacter();

			uilButton.text = hMenuScript.getLocalizedUIText(MenuScript.UITexts.Equipped);
		}
		else if(skinInfo.ownershipState == OwnershipState.NotOwned)
		{
			// The flag picks the wallet. For a cost of 300, holding 300 or more debits 300 and
			// buys; holding less opens the IAP menu through CharactersTabScript and debits
			// nothing.
			if(skinInfo.cost.premiumCurrencyReward == true)
			{
				if(hGameController.getUserPremiumCurrency() >= skinInfo.cost.amount)
				{
					hGameController.updateUserPremiumCurrency(-skinInfo.cost.amount);

					buySkin();
					hCharactersTabScript.EquipSelectedCharacter();
				}
				else
				{
					hCharactersTabScript.ShowIAPMenu(skinInfo.cost.amount,true);
				}
			}
			else if(skinInfo.cost.premiumCurrencyReward == false)
			{
				if(hGameController.getUserStandardCurrency() >= skinInfo.cost.amount)
				{
					hGameController.updateUserStandardCurrency(-skinInfo.cost.amount);

					buySkin();
					hCharactersTabScript.EquipSelectedCharacter();
				}
				else
				{
					hCharactersTabScript.ShowIAPMenu(skinInfo.cost.amount,false);
				}
			}
		}

		// Every path past the menu guard, including a shortfall, saves and expands this item, so
		// this item becomes the shop's active skin.
		PlayerPrefs2.save();
		maximizeCostumeItem(true);
	}

	public void unEquipOwnedItem()
	{
		// If this was the last equipped item, it needs to still be owned.
		if(skinInfo.ownershipState == OwnershipState.Equipped)
		{
			// Only an Equipped skin changes here, and the label shows the Owned text rather than
			// the equip prompt.
			skinInfo.ownershipState = OwnershipState.Owned;
			uilButton.text = hMenuScript.getLocalizedUIText(MenuScript.UITexts.Owned);
		}
	}
	
	void buySkin()
	{
		// The caller has already debited the price. This method equips the skin, refreshes the
		// header balance and counts a BuySkin mission step before logging the purchase.
		hGameController.updateEquippedCharacterSkin(skinInfo.ID);

		hCharactersTabScript.EquipSelectedCharacter();

		uilButton.text 	= hMenuScript.getLocalizedUIText(MenuScript.UITexts.Equipped);
		uilCost.text = hMenuScript.getLocalizedUIText(MenuScript.UITexts.Owned);
		hShopScript.updateCurrencyOnHeader();

		skinInfo = hGameController.getCharacterSkin(costumeIndex);

		hMissionsController.incrementMissionCount(MissionTypes.BuySkin);

		AnalyticsController.LogEventWithDictionary(AnalyticsEvents.CostumeBought.ToString(), new string[]{"Costume"}, new string[]{skinInfo.name});

		// The shop's accessory items are refreshed for this skin before the character's
		// accessories are instantiated.
		hShopScript.updateAccessoryItemsInfoForGivenSkinID(costumeIndex);

		// We need to equip any accessories bound to this skin and turn off others.
		hCharactersTabScript.instantiateSkinAccessories();
	}

	public void setCurrentItemActive()
	{
		if(!bComponentReferencesObtained)
			getComponentReferences();

		skinInfo = hGameController.getCharacterSkin(costumeIndex);
		// Passes the costume ID as the character to display, turned 180 degrees on Y at unit scale
		// under the preview parent.
		hMenuScript.displayGUICharacter(costumeIndex, tCharacterParent, Vector3.zero, new Vector3(0,180,0), Vector3.one);
	
	}

	public void displayCostumeInfo()
	{
		// Re-reads the skin each time, so sibling refreshes from maximizeCostumeItem show current
		// ownership.
		skinInfo = hGameController.getCharacterSkin(costumeIndex);

		uilDescription.text = skinInfo.description;
		uilSkinName.text = skinInfo.name;
		
		if(skinInfo.ownershipState == OwnershipState.Owned || skinInfo.ownershipState == OwnershipState.Equipped)
		{
			uilCost.text = hMenuScript.getLocalizedUIText(MenuScript.UITexts.Owned);
		}
		else
		{
			uilCost.text = hMenuScript.parseCurrencyToString(skinInfo.cost.amount);
		}
		
		
		// Shows the coin icon for standard prices and the ball icon for premium ones, and hides
		// the other.
		if(!skinInfo.cost.premiumCurrencyReward)
			NGUITools.SetActive(uisCurrencyIcon[0].gameObject,true);
		else
			NGUITools.SetActive(uisCurrencyIcon[1].gameObject,true);
		
		
		if(!skinInfo.cost.premiumCurrencyReward)
			NGUITools.SetActive(uisCurrencyIcon[1].gameObject,false);
		else
			NGUITools.SetActive(uisCurrencyIcon[0].gameObject,false);

		updateButtonText();
	}

	public void updateButtonText()
	{
		setBuyEquipButtonLabel(skinInfo.ownershipState);
	}

	public void setBuyEquipButtonLabel(OwnershipState givenState)
	{
		if(givenState == OwnershipState.Equipped)
		{
			uilButton.text = hMenuScript.getLocalizedUIText(MenuScript.UITexts.Equipped);
		}
		else if(givenState == OwnershipState.NotOwned)
		{
			uilButton.text = hMenuScript.getLocalizedUIText(MenuScript.UITexts.BuyButton);
		}
		else if(givenState == OwnershipState.Owned)
		{
			uilButton.text = hMenuScript.getLocalizedUIText(MenuScript.UITexts.EquipButton);
		}

		// Only Equipped gets the selected background; Owned and NotOwned both get the unselected
		// one.
		if(givenState == OwnershipState.Equipped)
		{
			setBackground(true);
		}
		else
		{
			setBackground(false);
		}
	}
	
	public void setBackground(bool givenState)
	{
		if(givenState == true)
		{
			background.color = new Color(0.0f, 0.6745f, 0.3412f); // Green
		}
		else
		{
			background.color = new Color(0.93333334f, 0.30588236f, 0.0627451f); // Orange
		}
	}

	public bool isItemMaximised()
	{
		return itemMaximized;
	}
}
