/*
 * Drives one accessory cell in the characters shop list. Init binds it to a CharacterAccessory,
 * caches its widgets, wires the buy button and leaves every cell collapsed. Clicking the cell body
 * expands it and previews the accessory on the character model, or collapses it and hides the
 * preview unless the accessory is equipped. The buy button buys with standard or premium currency,
 * equips an owned accessory or unequips an equipped one, then re-reads the record from
 * GameController and saves. Expanding one cell collapses its siblings, and equipping or buying
 * unequips any other equipped accessory of the same skin.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopAccessoryScript : MonoBehaviour
{
 
	// Local variables
	private const float activePosition = 2.4f;
	private int iBackgroundFactor = 26;
	/// <summary>
	/// Set from accessoryData.ID in Init; used to tell this cell apart from its siblings and to
	/// look the accessory up in GameController.
	/// </summary>
	public int accessoryIndex;
	/// <summary>
	/// True while this accessory's sub-objects are shown; activateAccessory returns early when it
	/// is already true, and deactivateAccessory clears it.
	/// </summary>
	public bool isActive;
	private CharacterAccessory accessoryData;
	private CharacterSkin skinData;
	
	private Transform group1;
	private Transform group2;
	
	private UISprite background;
	private Transform maximizeButton;
	
	/// <summary>
	/// Whether the cell is expanded; maximizeAccessoryItem ignores requests that match it, and
	/// OnClick reads it to choose between expanding and collapsing.
	/// </summary>
	private bool itemMaximized;
	
	private GameObject costumesTab;
	
	// Detailed contents for when item cell is maximized
	private UISprite uisIcon;
	private UILabel uilTitle;
	private UILabel uilButton;
	private UILabel uilDescription;
	private GameObject buyEquipButton;
	
 	private GameObject characterMesh;
	/// <summary>
	/// One slot per path in accessoryData.meshPathMidPoly; the slots stay null until
	/// displayAccessoryMesh resolves them under the character GUI mesh.
	/// </summary>
	private GameObject[] accessoryMesh;
	
	// Minimized view
	private UILabel uilCost;
	/// <summary>
	/// Index 0 is the coin icon and index 1 the ball icon; updateAccessoryItemInfo enables one and
	/// disables the other based on the currency type.
	/// </summary>
	private UISprite[] uisCurrencyIcon;
	
	private BoxCollider colliderClickableArea;
	private Vector3 clickableAreaInitialSize;
	private Vector3 clickableAreaInitialCentre;
	
	/// <summary>
	/// Guards the one-time lookup in getComponentReferences; it becomes true only after that method
	/// has run to its end.
	/// </summary>
	private bool bComponentReferencesObtained = false;
	
	// Script references
	private MenuScript hMenuScript;
	private ShopScript hShopScript;
	private GameController hGameController;
	private CharactersTabScript hCharactersTabScript;
	
	/// <summary>
	/// Looks up the scene scripts and this cell's child widgets by fixed hierarchy paths, so
	/// renaming any of those objects breaks the lookup. accessoryData must already be set, because
	/// the mesh array is sized from its meshPathMidPoly (two paths give two empty slots) and the
	/// skin and icon are read from it; Init assigns it before calling here.
	/// </summary>
	private void getComponentReferences()
	{
		hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
		hShopScript = GameObject.Find("GUIGroup/MenuGroup/Shop").GetComponent<ShopScript>();
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		hCharactersTabScript = GameObject.Find("GUIGroup/MenuGroup/Shop/CharactersTab").GetComponent<CharactersTabScript>();
		
		this.isActive = false;
		this.characterMesh = null;
		
		// Item info
		this.group1 = this.transform.Find("Group_1");
		this.background = group1.Find("Background").GetComponent<UISprite>();
		this.buyEquipButton = group1.Find("Button_Buy").gameObject;
		
		// Detailed cell 
		this.uisIcon = group1.Find("Icon_Accessory").GetComponent<UISprite>();
		this.uilTitle = group1.Find("Text_ItemName").GetComponent<UILabel>();
		this.uilButton = group1.Find("Button_Buy/Label").GetComponent<UILabel>();
		
		// Minimized cell
		this.uilCost = group1.Find("CostGroup/Text_Currency").GetComponent<UILabel>();		
		this.uisCurrencyIcon = new UISprite[2];
		this.uisCurrencyIcon[0] = group1.Find("CostGroup/Icon_Coin").GetComponent<UISprite>();		
		this.uisCurrencyIcon[1] = group1.Find("CostGroup/Icon_Ball").GetComponent<UISprite>();		
		
		// Dynamic mesh for the accessory model
		this.accessoryMesh = new GameObject[accessoryData.meshPathMidPoly.Length];
		
		// Store the collider of the selection area
		this.colliderClickableArea = this.GetComponent<BoxCollider>();
		this.clickableAreaInitialSize = this.colliderClickableArea.size;
		this.clickableAreaInitialCentre = this.colliderClickableArea.center;
		
		// Store GUI references
		this.costumesTab = GameObject.Find("GUIGroup/MenuGroup/Shop/CostumesTab");
		
		// Init all UI data
		this.skinData = hGameController.getCharacterSkin(accessoryData.skinID);
		this.uisIcon.spriteName = accessoryData.iconName;
		this.updateAccessoryItemInfo();

		// Set last, so if any lookup above throws, the flag stays false and the next Init or
		// activateAccessory repeats the whole lookup.
		bComponentReferencesObtained = true;

	} // getComponentReferences()
	
	/// <summary>
	/// Binds the cell to an accessory, subscribes buyOrEquipAccessory to the buy button and
	/// collapses the cell. It does not resolve the accessory's sub-objects; that first happens when
	/// activateAccessory shows them.
	/// </summary>
	public void Init(CharacterAccessory accessory)
	{	
		this.accessoryData = accessory;
		this.accessoryIndex = this.accessoryData.ID;
		
		if(!bComponentReferencesObtained)
		{
			getComponentReferences();
		}
			
		// Assign static event handlers 
		UIEventListener.Get(this.buyEquipButton).onClick += buyOrEquipAccessory;
		
        // maximizeAccessoryItem returns early when the requested state equals itemMaximized, which
        // starts false. Setting it true first makes the collapse below actually run, refreshing
        // the labels and setting the unselected background.
        this.itemMaximized = true;
		// Start off by having all accessory items minimised
		this.maximizeAccessoryItem(false);
		
        // Resets a non-Equipped accessory to inactive; mesh slots still null at this point are
        // skipped by deactivateAccessory.
        if (hGameController.getCharacterAccessory(this.accessoryIndex).ownershipState != OwnershipState.Equipped)
        {
            this.deactivateAccessory();
        }
		
	} // Init()
	
	// Handlers
	void buyOrEquipAccessory(GameObject button)
	{
		// Nothing changes while the skin itself is NotOwned. An Owned accessory is shown, the
		// skin's other equipped accessories are unequipped and it is marked equipped; an Equipped
		// one is marked unequipped and hidden; a NotOwned one is bought if the matching balance
		// covers its cost.
		if(skinData.ownershipState != OwnershipState.NotOwned)
		{
			if(accessoryData.ownershipState==OwnershipState.Owned)
			{
				activateAccessory();
				unequipAllOtherEquippedAccesoriesOfThisSkin();
				// Passing true here is followed by the Equipped label, while the Equipped branch
				// below passes false and shows the Equip label.
				hGameController.updateAccessoryOwnershipState(accessoryIndex, true);
				this.uilButton.text = this.hMenuScript.getLocalizedUIText(MenuScript.UITexts.Equipped);
				maximizeAccessoryItem(true);
                playEquipAnimation();
            }
			else if(accessoryData.ownershipState==OwnershipState.Equipped)
			{
				hGameController.updateAccessoryOwnershipState(accessoryIndex, false);
				deactivateAccessory();
				this.uilButton.text = this.hMenuScript.getLocalizedUIText(MenuScript.UITexts.EquipButton);			
			}
			else if(accessoryData.ownershipState==OwnershipState.NotOwned)
			{
				// premiumCurrencyReward selects the wallet: true charges premium currency, false
				// standard currency, matching the icon chosen in updateAccessoryItemInfo.
				if(accessoryData.cost.premiumCurrencyReward)											
				{
					// The balance may equal the cost: with cost 100 and balance 100 the purchase
					// goes through and -100 is passed on; with balance 80 the IAP menu opens for
					// 100 instead.
					if(accessoryData.cost.amount <= hGameController.getUserPremiumCurrency())
					{
						hGameController.updateUserPremiumCurrency(-accessoryData.cost.amount);
						buyAccessory();	
					}
					else
					{
						// The second argument tells ShowIAPMenu which currency fell short: true
						// here for premium, false in the standard branch.
						hCharactersTabScript.ShowIAPMenu(accessoryData.cost.amount, true);
					}
				}
				else
				{
					if(accessoryData.cost.amount <= hGameController.getUserStandardCurrency())	
					{
						hGameController.updateUserStandardCurrency(-accessoryData.cost.amount);	
						buyAccessory();
					}
					else
					{
						hCharactersTabScript.ShowIAPMenu(accessoryData.cost.amount, false);	
					}	
				}
			}
		}
		
		// Re-read the value from the server
		this.accessoryData = hGameController.getCharacterAccessory(accessoryData.ID);
		// Runs after every press, including when the skin is locked and nothing changed.
		PlayerPrefs2.save();

	} // buyOrEquipAccessory()
	
	/// <summary>
	/// Completes a purchase whose currency the caller has already deducted: unequips the skin's
	/// other equipped accessories, marks this one equipped, shows it, plays the swap animation,
	/// refreshes the header balance and logs the purchase with the accessory name. The cell's
	/// expanded state is left as it was.
	/// </summary>
	void buyAccessory()
	{
		// unequip all others
		unequipAllOtherEquippedAccesoriesOfThisSkin();
		hGameController.updateAccessoryOwnershipState(accessoryIndex, true);
		this.uilButton.text = this.hMenuScript.getLocalizedUIText(MenuScript.UITexts.Equipped);
		// Replaces the price with the Owned label, as updateAccessoryItemInfo does for owned
		// items.
		this.uilCost.text = this.hMenuScript.getLocalizedUIText(MenuScript.UITexts.Owned);
		
		// Show the equipped accessory on the character
		activateAccessory();
		
		playEquipAnimation();
		hShopScript.updateCurrencyOnHeader();
		
		AnalyticsController.LogEventWithDictionary(AnalyticsEvents.AccessoryBought.ToString(), new string[]{"Accessory"}, new string[]{accessoryData.name});
		
	} // buyAccessory()
    
    /// <summary>
    /// Chooses the swap animation from the first entry of accessoryData.type: Headwear plays
    /// CapSwitch and any other type plays BagSwitch. The skin's idle animation is requested right
    /// after with false as the third argument.
    /// </summary>
    void playEquipAnimation()
    {   
        if ((AccessoryType)accessoryData.type[0] == AccessoryType.Headwear)
        {
            this.hMenuScript.playGUICharacterAnimation(this.skinData.eMesh, "CapSwitch", true);
        }
        else
        {
            this.hMenuScript.playGUICharacterAnimation(this.skinData.eMesh, "BagSwitch", true);
        }
        //revert to idle animation
        this.hMenuScript.playGUICharacterAnimation(this.skinData.eMesh, this.skinData.idleAnimName, false);
    }
    
	/// <summary>
	/// Reacts only while the Shop menu shows its Characters page. A collapsed cell expands and
	/// previews its accessory even when it is not owned; an expanded cell collapses and its preview
	/// is hidden unless GameController reports it as Equipped.
	/// </summary>
	void OnClick()
	{
		// Don't allow features to run in other menus.
		if(hMenuScript.getCurrentMenu() != Menus.Shop ||
			hShopScript.getCurrentMenu() != ShopMenus.Characters)
		{
			return;	
		}
		
		// Retrieve pointer
		this.accessoryData = hGameController.getCharacterAccessory(this.accessoryData.ID);

        if (!itemMaximized)
        {
            maximizeAccessoryItem(true);
            //Show active, even if not equiped
            activateAccessory();
        }
        else
        {
            maximizeAccessoryItem(false);
            // Repeats the check made inside maximizeAccessoryItem, so an equipped accessory stays
            // visible on the character after its cell collapses.
            if (hGameController.getCharacterAccessory(this.accessoryIndex).ownershipState != OwnershipState.Equipped)
            {
                deactivateAccessory();
            }
        }
		
	} // OnClick()
	
	/// <summary>
	/// Expanding collapses every sibling cell but does not show this accessory; OnClick does that
	/// separately. Collapsing refreshes the labels and hides the preview of a non-equipped item.
	/// The background is set last, so when collapsing it overrides the highlight that
	/// updateAccessoryItemInfo applies to an equipped item.
	/// </summary>
	public void maximizeAccessoryItem(bool state)
	{
        // Requests for the current state do nothing, so collapsing siblings that are already
        // collapsed costs no refresh.
        if (itemMaximized == state)
        {
            return;
        }
		if(state == true)
		{
			// Minimise other cells
			foreach (Transform child in transform.parent) 
			{
				// Children without a ShopAccessoryScript are skipped, as is any child whose
				// accessoryIndex equals this one's.
				ShopAccessoryScript currentAccessory = child.GetComponent<ShopAccessoryScript>();
                
                if (currentAccessory != null && currentAccessory.accessoryIndex != this.accessoryIndex)
				{
					currentAccessory.maximizeAccessoryItem((false));
				}
			}
		}
		else if(state == false)
		{
                // Minimising hides the mesh, except for an equipped item, which stays worn.
                if (hGameController.getCharacterAccessory(this.accessoryIndex).ownershipState != OwnershipState.Equipped)
                {
                    deactivateAccessory();
                }
                // Display only minimized button
                updateAccessoryItemInfo();
            
		}
		
		// Switch current state
		this.itemMaximized = state;
		
		// Style item appropriately
		this.setBackground(state);

	} // maximizeAccessoryItem()
	
	/// <summary>
	/// ShopScript.deactivateCurrentlyActiveAccessory is called before the isActive check, so it
	/// runs on every call even when this cell is already active. Only the first call after a
	/// deactivation refreshes skinData, the labels and the sub-objects.
	/// </summary>
	public void activateAccessory()
	{
        if (!this.bComponentReferencesObtained)
        {
            getComponentReferences();
        }
        // Deactive all other instances before getting pointer to the current one
        this.hShopScript.deactivateCurrentlyActiveAccessory();


		if(isActive == true)
		{
			return;	
		}

		// Store the most up to date data from the server
		this.skinData = this.hGameController.getCharacterSkin(this.accessoryData.skinID);
		
		// Change status to active
		isActive = true;
		
		// Display statistics and buyEquipButton
		this.updateAccessoryItemInfo();
		
		// Display 3D model
		this.displayAccessoryMesh();

	} // activateAccessory()
	
	/// <summary>
	/// Fetches the character GUI mesh for the current skin again and resolves every path under it,
	/// so the stored references follow whichever object getCharacterGUIMesh returns now;
	/// sub-objects already active in the hierarchy are left untouched.
	/// </summary>
	private void displayAccessoryMesh()
	{
		// Get the now visible character meshGO
		this.characterMesh = hMenuScript.getCharacterGUIMesh(this.skinData.eMesh);
		
		for(int i=0; i<this.accessoryMesh.Length; i++)
		{
			this.accessoryMesh[i] = this.characterMesh.transform.Find(accessoryData.meshPathMidPoly[i]).gameObject;
			
			if(!this.accessoryMesh[i].activeInHierarchy)
			{
				this.accessoryMesh[i].SetActive(true);	
			}
		}

	} // displayAccessoryMesh()
	
	/// <summary>
	/// Clears isActive and disables each resolved sub-object; slots still null, as they are before
	/// the first displayAccessoryMesh call, are skipped.
	/// </summary>
	public void deactivateAccessory()
	{
		// Change status to inactive
		this.isActive = false;
		
        // Hide 3D model
		for(int i=0; i<this.accessoryMesh.Length; i++)
		{
			if(this.accessoryMesh[i] != null)
			{
				accessoryMesh[i].SetActive(false);
			}
		}

	} // deactivateAccessory()
	
	/// <summary>
	/// Refreshes the title, cost, currency icon and button label from GameController. Each scene or
	/// widget reference is looked up only while still null, so this can run before
	/// getComponentReferences completes; accessoryData must already be set, since its ID drives the
	/// re-read.
	/// </summary>
	public void updateAccessoryItemInfo()
	{	
		// Script references
		if(this.hGameController == null)
		{
			this.hGameController = GameObject.Find("Player").GetComponent<GameController>();	
		}
		if(this.hMenuScript == null)
		{
			this.hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();	
		}
		
		// Various UI elements
		if(this.group1 == null)
		{
			this.group1 = this.transform.Find("Group_1");
		}
		
		if(this.uilTitle == null)
		{
			this.uilTitle = this.group1.transform.Find("Text_ItemName").GetComponent<UILabel>();
		}
		
		if(this.uilCost == null)
		{
			this.uilCost = this.group1.transform.Find("CostGroup/Text_Currency").GetComponent<UILabel>();
		}
		
		if(this.uilButton == null)
		{
			this.uilButton = this.group1.transform.Find("Button_Buy/Label").GetComponent<UILabel>();
		}
		
		// A slightly heavy condition but to be sure
		if(this.uisCurrencyIcon == null)
		{
			this.uisCurrencyIcon = new UISprite[2];
			this.uisCurrencyIcon[0] = this.group1.transform.Find("CostGroup/Icon_Coin").GetComponent<UISprite>();		
			this.uisCurrencyIcon[1] = this.group1.transform.Find("CostGroup/Icon_Ball").GetComponent<UISprite>();		
		}
		else if(this.uisCurrencyIcon[0] == null || this.uisCurrencyIcon[1] == null)
		{
			this.uisCurrencyIcon[0] = this.group1.transform.Find("CostGroup/Icon_Coin").GetComponent<UISprite>();		
			this.uisCurrencyIcon[1] = this.group1.transform.Find("CostGroup/Icon_Ball").GetComponent<UISprite>();			
		}
		
		// Setup item cost text
		this.accessoryData = this.hGameController.getCharacterAccessory(this.accessoryData.ID);
		// Both records are read again, so the labels reflect GameController and not the copy
		// stored at Init.
		this.skinData = this.hGameController.getCharacterSkin(this.accessoryData.skinID);
		this.uilTitle.text = accessoryData.name;
		// The price is written first and replaced with the Owned label below for owned or equipped
		// accessories.
		this.uilCost.text = this.hMenuScript.parseCurrencyToString(this.accessoryData.cost.amount);
				
		// Display relevant currency icon
		if(accessoryData.cost.premiumCurrencyReward == false)
		{
			NGUITools.SetActive(this.uisCurrencyIcon[0].gameObject, true);
			NGUITools.SetActive(this.uisCurrencyIcon[1].gameObject, false);
		}
		else
		{		
			NGUITools.SetActive(this.uisCurrencyIcon[1].gameObject, true);
			NGUITools.SetActive(this.uisCurrencyIcon[0].gameObject, false);
		}
		
		// dependent on the ownership status of the skin
		if(skinData.ownershipState == OwnershipState.NotOwned)
		{
			// Skin NotOwned shows Locked and keeps the price. With an owned or equipped skin,
			// NotOwned shows Buy, Owned shows Owned and Equip, and Equipped shows Owned and
			// Equipped plus the highlighted background. Any other skin state leaves the button
			// label as it was.
			this.uilButton.text = this.hMenuScript.getLocalizedUIText(MenuScript.UITexts.Locked);
		}
		else if(skinData.ownershipState == OwnershipState.Equipped || skinData.ownershipState == OwnershipState.Owned)
		{
			if(accessoryData.ownershipState == OwnershipState.NotOwned)
			{
			    this.uilButton.text = this.hMenuScript.getLocalizedUIText(MenuScript.UITexts.BuyButton);
			}
			else if(accessoryData.ownershipState == OwnershipState.Owned)
			{
				this.uilCost.text = this.hMenuScript.getLocalizedUIText(MenuScript.UITexts.Owned);
				this.uilButton.text = this.uilButton.text = this.hMenuScript.getLocalizedUIText(MenuScript.UITexts.EquipButton);
			} 
			else if(accessoryData.ownershipState == OwnershipState.Equipped)
			{
				this.uilCost.text = this.hMenuScript.getLocalizedUIText(MenuScript.UITexts.Owned);
				this.uilButton.text = this.hMenuScript.getLocalizedUIText(MenuScript.UITexts.Equipped);
				this.setBackground(true);
			}
		}
		
	} // updateAccessoryItemInfo()	
	
	/// <summary>
	/// Asks GameController for every accessory of this skin and unequips each one that is Equipped
	/// and whose ID differs from accessoryIndex. Example: accessories 3, 5 and 7, with 5 equipped
	/// and this cell on 7, leaves 3 alone and unequips 5. After each unequip this cell's own
	/// display is refreshed.
	/// </summary>
	private void unequipAllOtherEquippedAccesoriesOfThisSkin()
	{
		List<CharacterAccessory> accessories = hGameController.getCharacterAccessoriesViaSkinID(this.accessoryData.skinID);
		
		for(int i = 0; i < accessories.Count; i++)
		{
			// if any other accessories have ownershipstate equipped, unequip
			if(accessories[i].ownershipState == OwnershipState.Equipped)
			{
				if(accessories[i].ID != this.accessoryIndex)
				{
					// Unequip the current accessory
					hGameController.updateAccessoryOwnershipState(accessories[i].ID, false);
					
					// Display updated status
					updateAccessoryItemInfo();
				}
			}
		}
			
	} // unequipAllOtherEquippedAccesoriesOfThisSkin()
	
	/// <summary>
	/// True sets the selected colour RGB 0, 0.6745, 0.3412; false sets RGB 245/255, 170/255, 0,
	/// about 0.961, 0.667, 0.
	/// </summary>
	public void setBackground(bool givenState)
	{	
		// Highlight the selected item
		if(givenState == true)
		{
			background.color = new Color(0f, 0.6745f, 0.3412f);
		}
		// Otherwise, make available for purchase/equip!
		else
		{
			background.color = new Color(245/255.0f, 170/255.0f, 0/255.0f);
		}
		
	} // setBackground()
	
	/// <summary>
	/// Returns the record last stored by Init or a later refresh, without querying GameController.
	/// </summary>
	public CharacterAccessory getAccessoryInfo()
	{
		return this.accessoryData;
	}
	
}
