/*
 * Drives one character entry in the shop's characters tab. Init stores the character record, and
 * Start finds the scene controllers and the tab's name, description, cost and button widgets.
 * Every entry writes into those same tab-level widgets, so whichever entry last ran
 * displayCharacterInfo decides what the tab shows. A purchase takes currency through
 * GameController, equips the character's first costume on the player and persists with
 * PlayerPrefs2.save. If the player can't afford it, the IAP menu opens instead.
 */
using UnityEngine;

public class ShopCharacterScript : MonoBehaviour
{
	/// <summary>
	/// Copied from the record's ID in Init. It is compared with the shop's active character, so
	/// only the centred entry reacts to the buy button.
	/// </summary>
	public int characterIndex;
	CharacterCharacter characterInfo;

	GameObject charactersTab;

	UILabel uilCharacterName;
	UILabel uilDescription;
	UILabel uilButton;
	Transform tCharacterParent;
	GameObject buyEquipButton;
	UILabel uilCost;
	UISprite[] uisCurrencyIcon;
	UISprite uisIcon;

	MenuScript hMenuScript;
	ShopScript hShopScript;
	GameController hGameController;
	PlayerController hPlayerController;

	/// <summary>
	/// Init has to run before Start, because the last step reads characterInfo to pick this entry's
	/// own icon sprite.
	/// </summary>
	void Start()
	{
		hMenuScript 	= GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
		hShopScript 	= GameObject.Find("GUIGroup/MenuGroup/Shop").GetComponent<ShopScript>();
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		hPlayerController = GameObject.Find("Player").GetComponent<PlayerController>();

		charactersTab = GameObject.Find("GUIGroup/MenuGroup/Shop/CharactersTab");

		uilCharacterName = charactersTab.transform.Find("DescriptionGroup/Text_Name").GetComponent<UILabel>();
		uilDescription = charactersTab.transform.Find("DescriptionGroup/Text_Description").GetComponent<UILabel>();

		uilButton = charactersTab.transform.Find("Buttons/Button_Buy/Label").GetComponent<UILabel>();
		tCharacterParent = charactersTab.transform.Find("Character");
		buyEquipButton = charactersTab.transform.Find("Buttons/Button_Buy").gameObject;

		uisIcon = transform.Find("Icon_Skin").GetComponent<UISprite>();


		uilCost = charactersTab.transform.Find("CostGroup/Text_Cost").GetComponent<UILabel>();
		uisCurrencyIcon = new UISprite[2];
		uisCurrencyIcon[0] = charactersTab.transform.Find("CostGroup/Icon_Coin").GetComponent<UISprite>();
		uisCurrencyIcon[1] = charactersTab.transform.Find("CostGroup/Icon_Ball").GetComponent<UISprite>();

		uisIcon.spriteName = characterInfo.iconName;
	}

	public void Init(CharacterCharacter theCharacter)
	{
		characterInfo = theCharacter;

		characterIndex = characterInfo.ID;

	}

	/// <summary>
	/// Acts on the object it is handed, so ShopScript centres whatever was clicked. The same menu
	/// guard as the buy handler stops it from acting while another menu or shop page is shown.
	/// </summary>
	void centreSelf(GameObject clickedCharacter)
	{
		if(hMenuScript.getCurrentMenu() != Menus.Shop || hShopScript.getCurrentMenu() != ShopMenus.Characters)
			return;

		hShopScript.centreOnCharacterObject(clickedCharacter);
	}

	void buyOrEquipCharacter(GameObject button)
	{
		if(hMenuScript.getCurrentMenu() != Menus.Shop || hShopScript.getCurrentMenu() != ShopMenus.Characters)
			return;

		// Only the entry that is active in the shop reacts, and an already-equipped character is
		// left alone. Returning here also skips the save at the end.
		if(hShopScript.getCharactersMenuActiveCharacter() != characterIndex || characterInfo.ownershipState == OwnershipState.Equipped)
			return;

		if(characterInfo.ownershipState == OwnershipState.Owned)
		{
			hGameController.updateEquippedCharacterCharacter(characterIndex);
			hGameController.setCharacterTexture(characterInfo.costumes[0]);
			hPlayerController.instantiateCharacterPrefab(hGameController.instantiateCharacter(characterInfo.costumes[0].ID));
			uilButton.text = hMenuScript.getLocalizedUIText(MenuScript.UITexts.Equipped);
		}
		else if(characterInfo.ownershipState == OwnershipState.NotOwned)
		{
			// The cost flag picks the wallet: true checks and debits premium currency, false
			// checks and debits standard currency. For example, a cost of 500 with 600 held debits
			// 500 before buyCharacter runs; with 400 held nothing is debited.
			if(characterInfo.cost.premiumCurrencyReward)	// Premium currency
			{
				if(hGameController.getUserPremiumCurrency() >= characterInfo.cost.amount)
				{
					hGameController.updateUserPremiumCurrency(-characterInfo.cost.amount);

					buyCharacter();
				}
				else
				{
					// The shop's preview characters are turned off before the IAP menu opens over
					// them. The second argument tells that menu which currency was short.
					hMenuScript.disableGUICharacters();

					hMenuScript.ShowIAPMenu(characterInfo.cost.amount, true);
				}
			}
			else if(!characterInfo.cost.premiumCurrencyReward)	// Standard currency
			{
				if(hGameController.getUserStandardCurrency() >= characterInfo.cost.amount)
				{
					hGameController.updateUserStandardCurrency(-characterInfo.cost.amount);
					
					buyCharacter();
				}
				else
				{
					hMenuScript.disableGUICharacters();

					hMenuScript.ShowIAPMenu(characterInfo.cost.amount, false);
				}
			}
		}

		// Runs on every path past the two guards, including the shortfall path, so a debit and its
		// equip are persisted by the same call.
		PlayerPrefs2.save();
	}

	void buyCharacter()
	{
		hGameController.updateEquippedCharacterCharacter(characterInfo.ID);
		hGameController.setCharacterTexture(characterInfo.costumes[0]);
		hPlayerController.instantiateCharacterPrefab(hGameController.instantiateCharacter(characterInfo.costumes[0].ID));
		uilButton.text = hMenuScript.getLocalizedUIText(MenuScript.UITexts.Equipped);
		uilCost.text = hMenuScript.getLocalizedUIText(MenuScript.UITexts.Owned);
		hShopScript.updateCurrencyOnHeader();
		
		// The record is re-read from GameController after equipping, so later ownership checks on
		// this entry use the controller's current copy rather than the one passed to Init.
		characterInfo = hGameController.getCharacterCharacter(characterIndex);

		AnalyticsController.LogEventWithDictionary(AnalyticsEvents.CharacterBought.ToString(), new string[]{"Character"}, new string[]{characterInfo.name});

	}

	public void setCurrentItemActive()
	{
		characterInfo = hGameController.getCharacterCharacter(characterIndex);
		displayCharacterInfo();

		hMenuScript.disableGUICharacters();

		// The preview shows the character's first costume, scaled uniformly by 1.5 under the tab's
		// character parent.
		int idToShow = hGameController.getCharacterCharacter(characterIndex).costumes[0].ID;
		float charScale = 1.5f;
		
		hMenuScript.displayGUICharacter(idToShow, tCharacterParent, Vector3.zero, Vector3.zero, new Vector3(charScale, charScale, charScale));
		
	}
	
	public void displayCharacterInfo()
	{
		uilDescription.text = characterInfo.description;
		uilCharacterName.text = characterInfo.name;

		if(characterInfo.ownershipState == OwnershipState.Owned || characterInfo.ownershipState == OwnershipState.Equipped)
		{
			uilCost.text = hMenuScript.getLocalizedUIText(MenuScript.UITexts.Owned);
		}
		else
		{
			uilCost.text = hMenuScript.parseCurrencyToString(characterInfo.cost.amount);

		}
		

		// The two branches below show the icon for the price's currency and hide the other. For
		// example, a premium price enables index 1 and disables index 0.
		if(!characterInfo.cost.premiumCurrencyReward)
			NGUITools.SetActive(uisCurrencyIcon[0].gameObject,true);
		else
			NGUITools.SetActive(uisCurrencyIcon[1].gameObject,true);

		if(!characterInfo.cost.premiumCurrencyReward)
			NGUITools.SetActive(uisCurrencyIcon[1].gameObject,false);
		else
			NGUITools.SetActive(uisCurrencyIcon[0].gameObject,false);

		if(characterInfo.ownershipState == OwnershipState.Equipped)
		{
			uilButton.text = hMenuScript.getLocalizedUIText(MenuScript.UITexts.Equipped);
		}
		else if(characterInfo.ownershipState == OwnershipState.NotOwned)
		{
			uilButton.text = hMenuScript.getLocalizedUIText(MenuScript.UITexts.BuyButton);
		}
		else if(characterInfo.ownershipState == OwnershipState.Owned)
		{
			uilButton.text = hMenuScript.getLocalizedUIText(MenuScript.UITexts.EquipButton);
		}
	}
	
}
