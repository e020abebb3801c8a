/*
 * Runs the shop screen. Start finds the shop panels, tab buttons, currency labels and item groups
 * in the scene by path, builds the IAP items and sets the costume view. It then closes each tab
 * index and disables the script. Tabs open and close through ShowMenu and CloseMenu, which share
 * CurrentMenu (-1 when no tab is open). handlerShopMenu calls them as a close-then-show pair, or
 * for Back hands control to MenuScript's previous menu. Accessory items are built per skin on
 * demand and cached by accessory ID, and GameController supplies the data for every list. While
 * enabled, Update latches the Escape key and acts on it at the next Update call, according to the
 * menu MenuScript reports.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopScript : MonoBehaviour
{
    /// <summary>
    /// Sizes tShopButtons. Start fills slots 0 to 8 and handlerShopMenu compares buttons by slot
    /// number, so changing the count means changing both.
    /// </summary>
    private const int iShopButtonCount = 9;

    /// <summary>
    /// Step between neighbouring IAP items on y in initIAPTab. It is also the x step between
    /// character items in instantiateCharacterItems.
    /// </summary>
    private const float fIAPPosition = 28f;

    private const int characterItemOffset = 28;        //Depends on character item's scale (size)
    private const int costumeItemOffset = 48;        //Depends on character item's scale (size)
    private const int accessoryItemOffset = 48;        //Depends on character item's scale (size)
    private const float costumeItemsParentXPosition = -19f;        //Middle position of the screen
    private const float accessoryItemsParentXPosition = 20.5f;        //Middle position of the screen

    //Item prefabs
    public GameObject iapGUIItem;
    public GameObject skinItem;
    public GameObject characterItem;
    public GameObject accessoryItem;

    /// <summary>
    /// Back-key latch read by handlerAndroidBackButton: 0 means idle, and 2 means a key release was
    /// seen and is waiting to be handled.
    /// </summary>
    private int iAndroidBackTapState;
    /// <summary>
    /// ShopMenus value of the open tab, kept as an int so -1 can mean no tab is open. ShowMenu sets
    /// it and CloseMenu always resets it to -1.
    /// </summary>
    private int CurrentMenu = -1;
    /// <summary>
    /// Number of ShopMenus members. It sizes the tab arrays, so every member's int value must be
    /// below it.
    /// </summary>
    private int shopTabCount;

    /// <summary>
    /// Index 0 holds the standard currency colours and index 1 the premium ones, as written by
    /// setCurrencyTextColour and read by getCurrencyTextColour.
    /// </summary>
    private TextColour[] currencyColour;

    //To show or hide panel 
    private GameObject goShop;
    private GameObject goShopHome;
    /// <summary>
    /// Tab panels indexed by ShopMenus int value. The Home slot is never filled, because Home uses
    /// goShopHome instead.
    /// </summary>
    private GameObject[] goShopTabs;

    /// <summary>
    /// Fixed slots: 0 powerups, 1 utilities, 2 IAP, 3 costumes, 4 characters, 5 more coins, 6 more
    /// marbles, 7 restore, 8 back. ShowMenu and CloseMenu also index this array by ShopMenus value,
    /// so tab slot numbers must match the enum values.
    /// </summary>
    private Transform[] tShopButtons;
    /// <summary>
    /// Both icon arrays are filled only at slots 0, 1, 2 and 4. ShowMenu and CloseMenu skip Home
    /// and Costumes when they switch icons.
    /// </summary>
    private UISprite[] uisShopTabActiveIcon;
    private UISprite[] uisShopTabInactiveIcon;

    //Texts to show currency
    private UILabel uilStandardCurrency;
    private UILabel uilPremiumCurrency;
    private UILabel uilShopTitle;

    /// <summary>
    /// powerupItems and hPowerupItems are filled together in Start, so position i in one matches
    /// position i in the other.
    /// </summary>
    private List<Transform> powerupItems;
    private List<ShopPowerupScript> hPowerupItems;
    private List<IAP> iapList;
    private Transform tIAPItemsParent;
    private ShopUtilityScript[] hShopUtilityScript;

    //<!----------------------------------------------->
    //<!----------Members for Character Manager-------->
    //<!----------------------------------------------->
    private ShopCharacterScript[] characterScripts;
    private Transform tCharacterItemsParent;
    private UICenterOnChild hUICenterOnChildCharacter;
    /// <summary>
    /// ID of the character whose data was Equipped when the character items were built.
    /// </summary>
    private int currentlyActiveCharacterItem;
    /// <summary>
    /// Indexed by character ID rather than by build order.
    /// </summary>
    private GameObject[] goCharacterItems;

    //<!----------------------------------------------->
    //<!----------Members for Costume Manager-------->
    //<!----------------------------------------------->
    private ShopCostumeScript[] costumeScripts;
    private Transform tCostumeItemsParent;
    private UICenterOnChild hUICenterOnChild;
    /// <summary>
    /// Skin ID the costume and accessory views work on. The accessory methods read it to fetch the
    /// current skin's accessories from GameController.
    /// </summary>
    private int currentlyActiveSkinItem;
    private Transform tPreviewCharacterParent;

    private Transform tAccessoryItemsParent;
    /// <summary>
    /// Both arrays are indexed by accessory ID and sized from GameController's accessory count in
    /// Start. A slot stays null until instantiateSkinAccessories first builds that accessory.
    /// </summary>
    private GameObject[] accessoryItems;
    private ShopAccessoryScript[] hShopAccessoryScript;

    private GameObject[] goCostumeItems;
    private GameObject goCostumeItemsParent;
    private GameObject goAccessoryItemsParent;
    private GameObject goShowCharacterItemsButton;
    private GameObject goShowCostumeItemsButton;
    private GameObject goShowAccessoryItemsButton;

    private MenuScript hMenuScript;
    private SoundController hSoundController;
    private GameController hGameController;
    private PopupMenu hPopupMenu;
    private SpecialOccasionsController hSpecialOccasionsController;


    void Start()
    {
        // Every reference below is found by scene path or child name, so renaming or moving one of
        // these objects breaks Start.
        hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
        hSoundController = (SoundController)GameObject.Find("SoundManager").GetComponent(typeof(SoundController));
        hGameController = GameObject.Find("Player").GetComponent<GameController>();
        hPopupMenu = GameObject.Find("GUIGroup/MenuGroup/PopupGeneric").GetComponent<PopupMenu>();
        hSpecialOccasionsController = GameObject.Find("Player").GetComponent<SpecialOccasionsController>();

        shopTabCount = System.Enum.GetValues(typeof(ShopMenus)).Length;
        goShop = GameObject.Find("GUIGroup/MenuGroup/Shop").gameObject;
        goShopHome = goShop.transform.Find("ShopHome").gameObject;

        tShopButtons = new Transform[iShopButtonCount];
        // The slot order set here is what handlerShopMenu, ShowMenu and CloseMenu rely on.
        tShopButtons[0] = goShop.transform.Find("ShopHome/Buttons/Tab_Powerups").GetComponent(typeof(Transform)) as Transform;
        tShopButtons[1] = goShop.transform.Find("ShopHome/Buttons/Tab_Utilities").GetComponent(typeof(Transform)) as Transform;
        tShopButtons[2] = goShop.transform.Find("ShopHome/Buttons/Tab_IAP").GetComponent(typeof(Transform)) as Transform;
        tShopButtons[3] = goShop.transform.Find("CharactersTab/Buttons/Costumes").GetComponent(typeof(Transform)) as Transform;
        tShopButtons[4] = goShop.transform.Find("ShopHome/Buttons/Tab_Characters").GetComponent(typeof(Transform)) as Transform;
        tShopButtons[5] = goShop.transform.Find("ShopHome/CurrencyGroup/StandardCurrency/Button_MoreCoins").GetComponent(typeof(Transform)) as Transform;
        tShopButtons[6] = goShop.transform.Find("ShopHome/CurrencyGroup/PremiumCurrency/Button_MoreMarbles").GetComponent(typeof(Transform)) as Transform;
        tShopButtons[7] = goShop.transform.Find("ShopHome/Buttons/Button_Restore").GetComponent(typeof(Transform)) as Transform;
        tShopButtons[8] = goShop.transform.Find("ShopHome/Buttons/Button_Back").GetComponent(typeof(Transform)) as Transform;

        goShopTabs = new GameObject[shopTabCount];
        uisShopTabActiveIcon = new UISprite[shopTabCount];
        uisShopTabInactiveIcon = new UISprite[shopTabCount];

        goShopTabs[(int)ShopMenus.IAPs] = goShop.transform.Find("IAPTab").gameObject;
        goShopTabs[(int)ShopMenus.Powerups] = goShop.transform.Find("PowerupsTab").gameObject;
        goShopTabs[(int)ShopMenus.Utilities] = goShop.transform.Find("UtilitiesTab").gameObject;
        goShopTabs[(int)ShopMenus.Costumes] = goShop.transform.Find("CostumesTab").gameObject;
        goShopTabs[(int)ShopMenus.Characters] = goShop.transform.Find("CharactersTab").gameObject;

        // Slot 3 gets no icons; ShowMenu and CloseMenu never touch icons for Home or Costumes.
        uisShopTabActiveIcon[0] = tShopButtons[0].Find("Background_Active").GetComponent<UISprite>();
        uisShopTabActiveIcon[1] = tShopButtons[1].Find("Background_Active").GetComponent<UISprite>();
        uisShopTabActiveIcon[2] = tShopButtons[2].Find("Background_Active").GetComponent<UISprite>();
        uisShopTabActiveIcon[4] = tShopButtons[4].Find("Background_Active").GetComponent<UISprite>();

        uisShopTabInactiveIcon[0] = tShopButtons[0].Find("Background_Inactive").GetComponent<UISprite>();
        uisShopTabInactiveIcon[1] = tShopButtons[1].Find("Background_Inactive").GetComponent<UISprite>();
        uisShopTabInactiveIcon[2] = tShopButtons[2].Find("Background_Inactive").GetComponent<UISprite>();
        uisShopTabInactiveIcon[4] = tShopButtons[4].Find("Background_Inactive").GetComponent<UISprite>();

        uilStandardCurrency = goShop.transform.Find("ShopHome/CurrencyGroup/StandardCurrency/Text_StandardCurrency").GetComponent<UILabel>();
        uilPremiumCurrency = goShop.transform.Find("ShopHome/CurrencyGroup/PremiumCurrency/Text_PremiumCurrency").GetComponent<UILabel>();
        uilShopTitle = goShop.transform.Find("ShopHome/Text_Title").GetComponent<UILabel>();

        // Each label's current gradient and outline colours are captured as the colours for its
        // currency.
        currencyColour = new TextColour[2];
        setCurrencyTextColour(true, (Color32)uilPremiumCurrency.gradientTop, (Color32)uilPremiumCurrency.gradientBottom, (Color32)uilPremiumCurrency.effectColor);
        setCurrencyTextColour(false, (Color32)uilStandardCurrency.gradientTop, (Color32)uilStandardCurrency.gradientBottom, (Color32)uilStandardCurrency.effectColor);

        // Passing true also collects utility items whose objects are inactive.
        hShopUtilityScript = goShopTabs[(int)ShopMenus.Utilities].transform.Find("ItemGroup").GetComponentsInChildren<ShopUtilityScript>(true);

        powerupItems = new List<Transform>();
        hPowerupItems = new List<ShopPowerupScript>();
        Transform _powerupHolder = goShopTabs[(int)ShopMenus.Powerups].transform.Find("ItemGroup").transform;
        int powerupCount = 0;

        // Only children whose name contains PowerupItem are kept, and each gets itemIndex in child
        // order. For example, three such children get 0, 1 and 2 even if other children sit
        // between them.
        foreach (Transform item in _powerupHolder)
        {
            if (item.name.Contains("PowerupItem"))
            {
                powerupItems.Add(item);
                hPowerupItems.Add(item.GetComponent<ShopPowerupScript>());
                item.GetComponent<ShopPowerupScript>().itemIndex = powerupCount++;
            }
        }

        // Must be set before initIAPTab, which parents the new items under it.
        tIAPItemsParent = goShopTabs[(int)ShopMenus.IAPs].transform.Find("ItemGroup").transform;

        //instantiate IAP Items
        initIAPTab();

        tCharacterItemsParent = goShopTabs[(int)ShopMenus.Characters].transform.Find("CharacterItemGroup");
        tCostumeItemsParent = goShopTabs[(int)ShopMenus.Costumes].transform.Find("CostumeItemGroup");
        tAccessoryItemsParent = goShopTabs[(int)ShopMenus.Costumes].transform.Find("AccessoryItemGroup");
        hUICenterOnChild = tCostumeItemsParent.GetComponent<UICenterOnChild>();

        tPreviewCharacterParent = goShopTabs[(int)ShopMenus.Costumes].transform.Find("Character");
        // Slots start empty; instantiateSkinAccessories creates the items on demand.
        accessoryItems = new GameObject[hGameController.getAccessoriesCount()];
        hShopAccessoryScript = new ShopAccessoryScript[hGameController.getAccessoriesCount()];
        for (int i = 0; i < accessoryItems.Length; i++)
        {
            accessoryItems[i] = null;
            hShopAccessoryScript[i] = null;
        }

        goCostumeItemsParent = (goShopTabs[(int)ShopMenus.Costumes].transform.Find("CostumeItemGroup")).gameObject;
        goAccessoryItemsParent = (goShopTabs[(int)ShopMenus.Costumes].transform.Find("AccessoryItemGroup")).gameObject;
        goShowCostumeItemsButton = (goShopTabs[(int)ShopMenus.Costumes].transform.Find("Buttons/Button_Costumes")).gameObject;
        goShowAccessoryItemsButton = (goShopTabs[(int)ShopMenus.Costumes].transform.Find("Buttons/Button_Accessories")).gameObject;
        // Both buttons share one handler, which tells them apart by the GameObject it receives.
        UIEventListener.Get(goShowCostumeItemsButton).onClick += toggleShowingCharacterCostumeAccessoryItems;
        UIEventListener.Get(goShowAccessoryItemsButton).onClick += toggleShowingCharacterCostumeAccessoryItems;
        // Starts the costume tab on the costume list. This call needs the groups, buttons and
        // tPreviewCharacterParent found above.
        toggleShowingCharacterCostumeAccessoryItems(goShowCostumeItemsButton);

        // The sale overlay on the IAP tab button is shown only while the occasion named here is
        // reported active.
        if (hSpecialOccasionsController.isOccasionActive(SpecialOccasions.EidFitr2016))
        {
            tShopButtons[2].Find("SaleOverlay").GetComponent<UISprite>().enabled = true;
        }
        else
        {
            tShopButtons[2].Find("SaleOverlay").GetComponent<UISprite>().enabled = false;
        }

        // Closing each tab index in turn hides the panels, including the home panel, and shows the
        // inactive icons. It also moves the powerup, utility, IAP and character tab buttons to y
        // 58 and leaves CurrentMenu at -1.
        for (int i = 0; i < shopTabCount; i++)
        {
            CloseMenu(i);
        }

        // The script is disabled while the shop is closed, so Update does not poll the back
        // key outside the shop.
        setShopScriptEnabled(false);
    }

    //Instantiate all IAP prefabes according to iapList numbers
    private void initIAPTab()
    {
        // Items are stacked upward from y 28 in steps of 28.
        Vector3 localPos = new Vector3(0f, fIAPPosition, 0f);
        iapList = hGameController.getIAPList();  //just store the reference not the copy!

        // The list is walked from the end, so the last entry sits lowest. With three entries,
        // iapList[2] is at y 28, iapList[1] at 56 and iapList[0] at 84.
        for (int i = iapList.Count - 1; i >= 0; i--)
        {
            GameObject newIAPItem = Instantiate(iapGUIItem);
            newIAPItem.transform.parent = tIAPItemsParent;
            newIAPItem.transform.localPosition = localPos;
            newIAPItem.transform.localScale = new Vector3(1f, 1f, 1f);
            // Each item script is given its own IAP entry from the list.
            newIAPItem.GetComponent<ShopIAPScript>().Init(iapList[i]);
            localPos = new Vector3(0f, localPos.y + fIAPPosition, 0f);
        }
    }

    public void updateIAPTab()
    {
        // Children are gathered into a list first so the destroy loop does not run over the
        // transform while it changes. Unity's Destroy takes effect at the end of the frame, so the
        // old items still exist beside the new ones until then.
        if (tIAPItemsParent.childCount > 0)
        {
            List<GameObject> iapItems = new List<GameObject>();

            foreach (Transform child in tIAPItemsParent)
            {
                iapItems.Add(child.gameObject);
            }

            for (int i = 0; i < iapItems.Count; i++)
            {
                Destroy(iapItems[i]);
            }

            iapItems.Clear();
        }

        // Always rebuilds, so each call reflects the current contents of the IAP list.
        initIAPTab();
    }

    //Initiate items at run time - instantiate character Items
    private void instantiateCharacterItems()
    {
        // Items are laid out left to right from x 0 in steps of fIAPPosition, for example 0, 28,
        // 56.
        Vector3 localPos = Vector3.zero;
        goCharacterItems = new GameObject[characterScripts.Length];
        for (int i = 0; i < characterScripts.Length; i++)
        {
            goCharacterItems[i] = null;
        }

        for (int j = 0; j < characterScripts.Length; j++)
        {
            GameObject newCharacterItem = Instantiate(characterItem);
            newCharacterItem.transform.parent = tCharacterItemsParent;
            newCharacterItem.transform.localPosition = localPos;
            newCharacterItem.transform.localScale = new Vector3(1f, 1f, 1f);
            characterScripts[j] = newCharacterItem.GetComponent<ShopCharacterScript>();
            CharacterCharacter characterCharInfo = hGameController.getCharacterCharacter(j);

            // If more than one entry is Equipped, the last one wins.
            if (characterCharInfo.ownershipState == OwnershipState.Equipped)
            {
                currentlyActiveCharacterItem = characterCharInfo.ID;
            }

            characterScripts[j].Init(characterCharInfo);
            // Stored by character ID, so IDs must lie within 0 to characterScripts.Length - 1.
            goCharacterItems[characterCharInfo.ID] = newCharacterItem;
            localPos = new Vector3(localPos.x + fIAPPosition, 0f, 0f);
        }
    }

    //To Update the Items of the ShopCharacterScript
    private void updateCharacterItemsForCharacterID(int givenCharacterID)
    {

    }

    //We need to sync the buttons and the Action generally these func are called when there is some changes in the mapping of Active/Inactive Character in Player....
    private void updateCharacterItems()
    {
        //Sync the Items for the currently Active Character
        updateCharacterItemsForCharacterID(hGameController.getCurrentCharacterSkin().characterID);
    }

    //Go to the desired Character in the opened Character menu
    public void centreOnCharacterObject(GameObject givenCharacterGameObject)
    {
    }

    public void setActiveSkinItem(int givenSkinNumber)
    {
        // costumeScripts is indexed by skin number; the stored active skin is read back from that
        // item's costumeIndex.
        costumeScripts[givenSkinNumber].setCurrentItemActive();
        currentlyActiveSkinItem = costumeScripts[givenSkinNumber].costumeIndex;
    }

    public void enableCostumeItemsScrolling(bool givenState)
    {
        // Does nothing before Start has found the costume group.
        if (tCostumeItemsParent != null)
        {
            tCostumeItemsParent.GetComponent<UIScrollView>().enabled = givenState;
        }
    }

    /// <summary>
    /// Builds the accessory items for one skin, reusing cached ones. Every shown accessory is
    /// hidden first. Then each accessory of the skin is either created once and placed under the
    /// previous new one, or shown again if it was built earlier.
    /// </summary>
    public void instantiateSkinAccessories(int skinID)
    {
        //Disable all currently active accessories first.
        for (int i = 0; i < accessoryItems.Length; i++)
        {
            if (accessoryItems[i] != null && accessoryItems[i].activeSelf)
            {
                accessoryItems[i].SetActive(false);
            }
        }

        // New items start at y 2.5 and step down by accessoryItemOffset, for example 2.5, -45.5,
        // -93.5. The position advances only for newly built items, so reused ones keep the place
        // they were first given.
        Vector3 localPosAccessory = Vector3.zero;
        localPosAccessory.y = 2.5f;

        List<CharacterAccessory> skinAccessories = hGameController.getCharacterAccessoriesViaSkinID(skinID);
        for (int j = 0; j < skinAccessories.Count; j++)
        {
            // Accessory IDs index the cache arrays, so each ID must be below the count from
            // getAccessoriesCount.
            if (accessoryItems[skinAccessories[j].ID] == null)
            {
                accessoryItems[skinAccessories[j].ID] = Instantiate(accessoryItem);
                accessoryItems[skinAccessories[j].ID].transform.parent = tAccessoryItemsParent;
                accessoryItems[skinAccessories[j].ID].transform.localPosition = localPosAccessory;
                accessoryItems[skinAccessories[j].ID].transform.localEulerAngles = Vector3.zero;
                accessoryItems[skinAccessories[j].ID].transform.localScale = new Vector3(1f, 1f, 1f);

                hShopAccessoryScript[skinAccessories[j].ID] = accessoryItems[skinAccessories[j].ID].GetComponent<ShopAccessoryScript>();
                hShopAccessoryScript[skinAccessories[j].ID].Init(skinAccessories[j]);
                localPosAccessory = new Vector3(0f, localPosAccessory.y - accessoryItemOffset, 0f);
            }
            else if (accessoryItems[skinAccessories[j].ID].activeInHierarchy == false)
            {
                accessoryItems[skinAccessories[j].ID].SetActive(true);
            }

            //Enable the accessory if it is equipped
            if (skinAccessories[j].ownershipState == OwnershipState.Equipped)
            {
                // Runs for reused and new items alike, so equipped accessories show again when
                // their skin is revisited.
                hShopAccessoryScript[skinAccessories[j].ID].activateAccessory();
            }
        }
    }

    /// <summary>
    /// Works on currentlyActiveSkinItem. Its accessory items must already be built by
    /// instantiateSkinAccessories, because the script slots are used without a null check.
    /// </summary>
    public void activateCurrentlyEquippedAccessory()
    {
        List<CharacterAccessory> skinAccessories = hGameController.getCharacterAccessoriesViaSkinID(currentlyActiveSkinItem);

        for (int j = 0; j < skinAccessories.Count; j++)
        {
            if (skinAccessories[j].ownershipState == OwnershipState.Equipped)
            {
                hShopAccessoryScript[skinAccessories[j].ID].activateAccessory();
            }
        }
    }

    public void deactivateCurrentlyActiveAccessory()
    {
        // Accessories that were never built are skipped.
        for (int i = 0; i < accessoryItems.Length; i++)
        {
            if (accessoryItems[i] != null && hShopAccessoryScript[i] != null)
            {
                if (hShopAccessoryScript[i].isActive == true)
                {
                    hShopAccessoryScript[i].deactivateAccessory();
                }
            }
        }
    }

    public void deactivateAllAccessories()
    {
        for (int i = 0; i < accessoryItems.Length; i++)
        {
            if (accessoryItems[i] != null && hShopAccessoryScript[i] != null)
            {
                if (hShopAccessoryScript[i].isActive == true)
                {
                    hShopAccessoryScript[i].deactivateAccessory();
                }
            }
        }
    }

    public int getCharactersMenuActiveCharacter()
    {
        return currentlyActiveCharacterItem;
    }

    public int getCostumesMenuActiveSkin()
    {
        return currentlyActiveSkinItem;
    }

    public void setCostumesMenuActiveSkin(int ID)
    {
        currentlyActiveSkinItem = ID;
    }

    /// <summary>
    /// Returns true if any built accessory that is currently active belongs to the given skin.
    /// Active accessories of other skins are ignored.
    /// </summary>
    public bool isAccessoryActive(int skinID)
    {
        for (int i = 0; i < hShopAccessoryScript.Length; i++)
        {
            if (hShopAccessoryScript[i] != null && hShopAccessoryScript[i].isActive == true)
            {
                if (hShopAccessoryScript[i].getAccessoryInfo().skinID == skinID)
                {
                    return true;
                }
            }
        }
        return false;
    }
    void Update()
    {
        // Runs only while the script is enabled, which setShopScriptEnabled controls.
        handlerAndroidBackButton();
    }

    private void handlerAndroidBackButton()
    {
        // The back key is only latched here, as state 2, and acted on in the next Update
        // call, so one key release is handled once; state 0 means idle.
        if (Input.GetKeyUp(KeyCode.Escape) && iAndroidBackTapState == 0)
        {
            iAndroidBackTapState = 2;
        }
        else if (iAndroidBackTapState == 2)
        {
            // The latched press is routed by MenuScript's current menu. A press in any other menu
            // is dropped, and the latch is cleared either way.
            Menus whichMenu = hMenuScript.getCurrentMenu();
            if (whichMenu == Menus.Shop)
            {
                // Takes the same path as pressing the shop's Back button.
                handlerShopMenu(tShopButtons[8], (ShopMenus)CurrentMenu);
            }
            else if (whichMenu == Menus.IAP_Popup)
            {
                hMenuScript.handlerIAPPopupMenu(false);
            }
            else if (whichMenu == Menus.Message_Popup)
            {
                hMenuScript.handlerMessagePopup();
            }
            else if (whichMenu == Menus.GenericPopup)
            {
                // Acts as a press of the generic popup's button 0.
                hPopupMenu.buttonHandler(0);
            }
            iAndroidBackTapState = 0;
        }
    }

    /// <summary>
    /// Does nothing while MenuScript reports a popup open. Tab buttons close the open tab and then
    /// show the chosen one, so CurrentMenu names the newly opened tab.
    /// </summary>
    public void handlerShopMenu(Transform buttonTransform, ShopMenus menuType)
    {
        if (hMenuScript.isPopupMenuActive())
        {
            return;
        }
        if (buttonTransform == tShopButtons[0])
        {
            CloseMenu(CurrentMenu);
            ShowMenu((int)ShopMenus.Powerups);
        }
        else if (buttonTransform == tShopButtons[1])
        {
            CloseMenu(CurrentMenu);
            ShowMenu((int)ShopMenus.Utilities);
        }
        else if (buttonTransform == tShopButtons[2] ||
                buttonTransform.name == tShopButtons[5].name ||
                buttonTransform == tShopButtons[6])
        {
            // Reached from the IAP tab button and from both currency buttons. The coins button is
            // matched by name, so any transform with that name opens the IAP tab.
            CloseMenu(CurrentMenu);
            ShowMenu((int)ShopMenus.IAPs);
        }
        else if (buttonTransform == tShopButtons[3])       // Show Costume buttons
        {
            // Pressing Costumes while Costumes is already open does nothing, so the tab is not
            // closed and reset.
            if (CurrentMenu == (int)ShopMenus.Costumes)
            {
                return;
            }
            CloseMenu(CurrentMenu);
            ShowMenu((int)ShopMenus.Costumes);
        }
        else if (buttonTransform == tShopButtons[4])       // Show characters buttons
        {
            CloseMenu(CurrentMenu);
            ShowMenu((int)ShopMenus.Characters);
        }
        else if (buttonTransform == tShopButtons[7])
        {
        }
        else if (buttonTransform == tShopButtons[8])  // back button
        {
            // The previous menu number selects where Back returns to; the game-over scene always
            // goes back to the game-over menu.
            if (hMenuScript.getPreviousMenu() == (int)Menus.GameOverMenu_1 || hMenuScript.getIsItGameOverScene())
            {
                CloseMenu(CurrentMenu);
                hMenuScript.CloseMenu((int)Menus.Shop);
                hMenuScript.ShowMenu((int)Menus.GameOverMenu_1);
                hMenuScript.toggleMenuScriptStatus(true);
            }
            else if (hMenuScript.getPreviousMenu() == (int)Menus.ChallengesMenu)
            {
                CloseMenu(CurrentMenu);
                hMenuScript.CloseMenu((int)Menus.Shop);
                hMenuScript.ShowMenu((int)Menus.ChallengesMenu);
            }
            else if (hMenuScript.getPreviousMenu() == (int)Menus.Tasks)
            {
                CloseMenu(CurrentMenu);
                hMenuScript.CloseMenu((int)Menus.Shop);
                hMenuScript.ShowMenu((int)Menus.Tasks);
            }
            else
            {
                CloseMenu(CurrentMenu);
                // The shop home panel is hidden here only, when returning to the main
                // menu.
                CloseMenu((int)ShopMenus.Home);
                hMenuScript.toggleMenuScriptStatus(true);
                hMenuScript.CloseMenu((int)Menus.Shop);
                hMenuScript.ShowMenu((int)Menus.MainMenu);
            }
            // Every Back path refreshes the in-game character's accessories and disables this
            // script, so Update stops polling the key.
            hGameController.updateInGameCharacterAccessories();
            setShopScriptEnabled(false);
        }
    }

    /// <summary>
    /// Same as pressing the Back button.
    /// </summary>
    public void closeTheShopMenu()
    {
        handlerShopMenu(tShopButtons[8], (ShopMenus)CurrentMenu);
    }

    /// <summary>
    /// Moves every powerup item after index by 15 on y, down when direction is true and up when
    /// false. For example, with four items and index 1, items 2 and 3 move. For the last item there
    /// is nothing below to move.
    /// </summary>
    public void shiftPowerupItemsVertically(bool direction, int index)
    {
        if (powerupItems.Count == index + 1)
        {
            return;
        }

        if (direction)
        {
            for (int i = index + 1; i < powerupItems.Count; i++)
            {
                powerupItems[i].localPosition = new Vector3(powerupItems[i].localPosition.x, powerupItems[i].localPosition.y - 15f, powerupItems[i].localPosition.z);
            }
        }
        else
        {
            for (int i = index + 1; i < powerupItems.Count; i++)
            {
                powerupItems[i].localPosition = new Vector3(powerupItems[i].localPosition.x, powerupItems[i].localPosition.y + 15f, powerupItems[i].localPosition.z);
            }
        }
    }

    /// <summary>
    /// Collapses every powerup item by calling maximizePowerupItem(false) on each.
    /// </summary>
    public void closeAllPowerupItems()
    {
        for (int i = 0; i < powerupItems.Count; i++)
        {
            hPowerupItems[i].maximizePowerupItem(false);
        }
    }

    /// <summary>
    /// Works like the powerup version but with a step of 26. For the last item nothing needs to
    /// move, so the costume scroll view is scrolled instead: by -0.25 when that item is maximised
    /// and by 0.25 otherwise.
    /// </summary>
    private void shiftCostumeItemsVertically(bool direction, int index)
    {
        if (goCostumeItems.Length != index + 1)
        {
            Vector3 shiftValue = Vector3.zero;
            if (direction)
            {
                shiftValue.y = -26f;
            }
            else
            {
                shiftValue.y = 26f;
            }
            for (int i = index + 1; i < goCostumeItems.Length; i++)
            {
                goCostumeItems[i].transform.localPosition = shiftValue + goCostumeItems[i].transform.localPosition;
            }
        }
        else
        {
            if (costumeScripts[costumeScripts.Length - 1].isItemMaximised())
            {
                goCostumeItemsParent.GetComponent<UIScrollView>().Scroll(-0.25f);
            }
            else
            {
                goCostumeItemsParent.GetComponent<UIScrollView>().Scroll(0.25f);
            }
        }
    }

    private void closeAllCostumeItems()
    {
        for (int i = 0; i < goCostumeItems.Length; i++)
        {
            costumeScripts[i].maximizeCostumeItem(false);
        }
    }

    /// <summary>
    /// index arrives as an accessory ID and is turned into that accessory's position in the current
    /// skin's list. With IDs 7, 9 and 12, index 9 becomes 1 and only the item with ID 12 moves by
    /// 26. An ID not in the list, or the last one, moves nothing.
    /// </summary>
    public void shiftAccessoryItemsVertically(bool direction, int index)
    {
        List<CharacterAccessory> skinAccessories = hGameController.getCharacterAccessoriesViaSkinID(currentlyActiveSkinItem);
        bool foundID = false;
        for (int i = 0; i < skinAccessories.Count; i++)
        {
            if (skinAccessories[i].ID == index)
            {
                index = i;
                foundID = true;
                break;
            }
        }

        if (!foundID)
        {
            return;
        }

        if (skinAccessories.Count == index + 1)
        {
            return;
        }

        Vector3 shiftValue = Vector3.zero;
        if (direction)
        {
            shiftValue.y = -26f;
        }
        else
        {
            shiftValue.y = 26f;
        }
        for (int i = index + 1; i < skinAccessories.Count; i++)
        {
            // The items of the current skin must already be built, because the cache slots are
            // read without a null check.
            accessoryItems[skinAccessories[i].ID].transform.localPosition = shiftValue + accessoryItems[skinAccessories[i].ID].transform.localPosition;
        }
    }

    public void closeAllAccessoryItems()
    {
        closeAllExecptCurrentlyEquippedAccessoryItems();
    }

    /// <summary>
    /// Collapses every built accessory item of the current skin and deactivates those not Equipped,
    /// so only equipped ones stay active.
    /// </summary>
    public void closeAllExecptCurrentlyEquippedAccessoryItems()
    {
        List<CharacterAccessory> skinAccessories = hGameController.getCharacterAccessoriesViaSkinID(currentlyActiveSkinItem);
        for (int i = 0; i < skinAccessories.Count; i++)
        {
            if (hShopAccessoryScript[skinAccessories[i].ID] != null)
            {
                hShopAccessoryScript[skinAccessories[i].ID].maximizeAccessoryItem(false);
                if (hShopAccessoryScript[skinAccessories[i].ID].getAccessoryInfo().ownershipState != OwnershipState.Equipped)
                {
                    hShopAccessoryScript[skinAccessories[i].ID].deactivateAccessory();
                }
            }
        }
    }

    // Change the state of the given Costume Item.
    public void updateCostumeIconButtonsText(int givenCostumeID, OwnershipState givenState)
    {
        // costumeScripts is indexed by costume ID here.
        costumeScripts[givenCostumeID].setBuyEquipButtonLabel(givenState);
    }

    // Update the background of the Items based on the status
    public void updateCostumeItemBackground(int givenCostumeID, OwnershipState givenState)
    {
        // Equipped items get the true background; every other state gets the false one.
        if (givenState == OwnershipState.Equipped)
        {
            costumeScripts[givenCostumeID].setBackground(true);
        }
        else
        {
            costumeScripts[givenCostumeID].setBackground(false);
        }
    }

    public void updateAccessoryItemBackground(int givenAccessoryID, OwnershipState givenState)
    {
        // Unbuilt accessories are skipped, so calling this for an accessory not yet shown has no
        // effect.
        if (hShopAccessoryScript[givenAccessoryID] != null)
        {
            if (givenState == OwnershipState.Equipped)
            {
                hShopAccessoryScript[givenAccessoryID].setBackground(true);
            }
            else
            {
                hShopAccessoryScript[givenAccessoryID].setBackground(false);
            }
        }
    }

    /// <summary>
    /// Refreshes every built accessory item whose data names the given skin.
    /// </summary>
    public void updateAccessoryItemsInfoForGivenSkinID(int givenSkinID)
    {
        for (int i = 0; i < hShopAccessoryScript.Length; i++)
        {
            if (hShopAccessoryScript[i] != null)
            {
                if (givenSkinID == hShopAccessoryScript[i].getAccessoryInfo().skinID)
                {
                    hShopAccessoryScript[i].updateAccessoryItemInfo();
                }
            }
        }
    }

    /// <summary>
    /// Both amounts are formatted by MenuScript.parseCurrencyToString.
    /// </summary>
    public void updateCurrencyOnHeader()
    {
        uilStandardCurrency.text = hMenuScript.parseCurrencyToString(hGameController.getUserStandardCurrency());
        uilPremiumCurrency.text = hMenuScript.parseCurrencyToString(hGameController.getUserPremiumCurrency());
    }

    /// <summary>
    /// Shows the costume list before maximising the given skin's item. costumeScripts is indexed by
    /// skin ID.
    /// </summary>
    public void switchToCostumeItemsTabWithSkinID(int givenSkinID)
    {
        toggleShowingCharacterCostumeAccessoryItems(goShowCostumeItemsButton);

        costumeScripts[givenSkinID].maximizeCostumeItem(true);
    }

    /// <summary>
    /// Any caller other than the costume button selects the accessory list. The hidden group is
    /// parked at x -1000 and deactivated. The shown group goes to its middle x (costumes -19,
    /// accessories 20.5) at y 14, and the preview character moves to the opposite side (38.5 or
    /// -32.8).
    /// </summary>
    private void toggleShowingCharacterCostumeAccessoryItems(GameObject callerObject)
    {
        //First move the other button's items out of the visible area
        Vector3 itemsToShowPosition = new Vector3(-1000f, 14f, 0f);
        // The chosen button sits at y 38.13 with scale 1; the other sits at y 40 with scale 0.8.
        float shownButtonPositionY = 38.13f;
        float nonShownButtonBasePositionY = 40f;
        Vector3 shownButtonScale = new Vector3(1f, 1f, 1f);
        Vector3 nonShownButtonScale = new Vector3(0.8f, 0.8f, 0.8f);
        Vector3 costumePreviewParentPosition = new Vector3(38.5f, -70.5f, -25f);
        Vector3 accessoryPreviewParentPosition = new Vector3(-32.8f, -70.5f, -25f);

        GameObject goItemsToShift, goItemsToShow;
        GameObject goButtonVisible, goButtonNotVisible;

        if (callerObject == goShowCostumeItemsButton)
        {
            goItemsToShift = goAccessoryItemsParent;
            goItemsToShow = goCostumeItemsParent;

            itemsToShowPosition = new Vector3(costumeItemsParentXPosition, 14f, 0f);
            goButtonVisible = goShowCostumeItemsButton;
            goButtonNotVisible = goShowAccessoryItemsButton;
            tPreviewCharacterParent.localPosition = costumePreviewParentPosition;
        }
        else
        {
            goItemsToShift = goCostumeItemsParent;
            goItemsToShow = goAccessoryItemsParent;

            itemsToShowPosition = new Vector3(accessoryItemsParentXPosition, 14f, 0f);
            goButtonVisible = goShowAccessoryItemsButton;
            goButtonNotVisible = goShowCostumeItemsButton;
            tPreviewCharacterParent.localPosition = accessoryPreviewParentPosition;
        }

        // Both scroll views are reset before moving, so switching starts each list from its start.
        goCostumeItemsParent.GetComponent<UIScrollView>().ResetPosition();
        goAccessoryItemsParent.GetComponent<UIScrollView>().ResetPosition();

        goItemsToShift.transform.localPosition = new Vector3(-1000f, 14f, 0f);
        goItemsToShow.transform.localPosition = itemsToShowPosition;

        goItemsToShift.SetActive(false);
        goItemsToShow.SetActive(true);

        goButtonVisible.transform.localPosition = new Vector3(goButtonVisible.transform.localPosition.x, shownButtonPositionY, goButtonVisible.transform.localPosition.z);
        goButtonVisible.transform.localScale = shownButtonScale;

        //Set the position of the other button
        goButtonNotVisible.transform.localPosition = new Vector3(goButtonNotVisible.transform.localPosition.x, nonShownButtonBasePositionY, goButtonNotVisible.transform.localPosition.z);
        goButtonNotVisible.transform.localScale = nonShownButtonScale;
    }

    public void showAccessoryItems()
    {
        toggleShowingCharacterCostumeAccessoryItems(goShowAccessoryItemsButton);
    }


    /// <summary>
    /// Records the tab, plays the tap sound and refreshes the currency header before opening. It
    /// does not close the previous tab, so callers close it first.
    /// </summary>
    public void ShowMenu(int index)
    {
        CurrentMenu = index;

        hSoundController.playGUISound(GUISounds.ButtonTap);
        updateCurrencyOnHeader();
        if (index == (int)ShopMenus.Home)
        {
            NGUITools.SetActive(goShopHome, true);
        }
        else if (index == (int)ShopMenus.Powerups)
        {
            // Raises the selected tab button to y 53; CloseMenu lowers it back to 58.
            tShopButtons[index].localPosition = new Vector3(tShopButtons[index].localPosition.x, 53f, tShopButtons[index].localPosition.z);
            NGUITools.SetActive(goShopTabs[index].gameObject, true);
            uilShopTitle.text = "POWER-UPS";
        }
        else if (index == (int)ShopMenus.Utilities)
        {
            // Each utility item refreshes its owned state before the tab is shown.
            for (int i = 0; i < hShopUtilityScript.Length; i++)
            {
                hShopUtilityScript[i].updateOwnedUtility();
            }

            tShopButtons[index].localPosition = new Vector3(tShopButtons[index].localPosition.x, 53f, tShopButtons[index].localPosition.z);
            NGUITools.SetActive(goShopTabs[index].gameObject, true);
            uilShopTitle.text = "UTILITIES";
        }
        else if (index == (int)ShopMenus.IAPs)
        {
            tShopButtons[index].localPosition = new Vector3(tShopButtons[index].localPosition.x, 53f, tShopButtons[index].localPosition.z);
            NGUITools.SetActive(goShopTabs[index].gameObject, true);
            uilShopTitle.text = "MORE STUFF";
            // The IAP items are rebuilt every time this tab opens.
            updateIAPTab();

            // Store data is requested only while GameController reports no download since launch.
            if (!hGameController.didIAPDataDownloadAfterLaunch())
            {
                hGameController.downloadIAPDataFromStore();
            }
        }
        else if (index == (int)ShopMenus.Costumes)
        {
            NGUITools.SetActive(goShopTabs[index].gameObject, true);
            uilShopTitle.text = "COSTUMES";
            toggleShowingCharacterCostumeAccessoryItems(goShowCostumeItemsButton);
        }
        else if (index == (int)ShopMenus.Characters)
        {
            tShopButtons[index].localPosition = new Vector3(tShopButtons[index].localPosition.x, 53f, tShopButtons[index].localPosition.z);
            NGUITools.SetActive(goShopTabs[index].gameObject, true);
            // The characters tab's own script is initialised each time the tab opens.
            goShopTabs[index].GetComponent<CharactersTabScript>().init();
            uilShopTitle.text = "CHARACTERS";
            updateCharacterItems();

            AnalyticsController.LogEvent(AnalyticsEvents.CharactersMenuOpened.ToString());
        }
        // Home and Costumes have no tab icons.
        if (index != (int)ShopMenus.Home && index != (int)ShopMenus.Costumes)
        {
            uisShopTabActiveIcon[index].enabled = true;
            uisShopTabInactiveIcon[index].enabled = false;
        }
    }

    /// <summary>
    /// Hides one tab and resets CurrentMenu to -1. Passing -1 returns at once, so closing when
    /// nothing is open has no effect. Costumes and Characters also restore the character texture to
    /// the current skin and hide the menu's GUI characters before their panel is hidden.
    /// </summary>
    public void CloseMenu(int index)
    {
        if (index == -1)
        {
            return;
        }
        if (index == (int)ShopMenus.Home)
        {
            NGUITools.SetActive(goShopHome, false);
        }
        else if (index == (int)ShopMenus.Powerups)
        {
            tShopButtons[index].localPosition = new Vector3(tShopButtons[index].localPosition.x, 58f, tShopButtons[index].localPosition.z);
            NGUITools.SetActive(goShopTabs[index].gameObject, false);
        }
        else if (index == (int)ShopMenus.Utilities)
        {
            tShopButtons[index].localPosition = new Vector3(tShopButtons[index].localPosition.x, 58f, tShopButtons[index].localPosition.z);
            NGUITools.SetActive(goShopTabs[index].gameObject, false);
        }
        else if (index == (int)ShopMenus.IAPs)
        {
            tShopButtons[index].localPosition = new Vector3(tShopButtons[index].localPosition.x, 58f, tShopButtons[index].localPosition.z);
            NGUITools.SetActive(goShopTabs[index].gameObject, false);
        }
        else if (index == (int)ShopMenus.Costumes)
        {
            //disable model animation
            hGameController.setCharacterTexture(hGameController.getCurrentCharacterSkin());
            hMenuScript.disableGUICharacters();
            NGUITools.SetActive(goShopTabs[index].gameObject, false);
        }
        else if (index == (int)ShopMenus.Characters)
        {
            //disable model animation
            hGameController.setCharacterTexture(hGameController.getCurrentCharacterSkin());
            hMenuScript.disableGUICharacters();
            tShopButtons[index].localPosition = new Vector3(tShopButtons[index].localPosition.x, 58f, tShopButtons[index].localPosition.z);
            NGUITools.SetActive(goShopTabs[index].gameObject, false);
        }
        if (index != (int)ShopMenus.Home && index != (int)ShopMenus.Costumes)
        {
            uisShopTabActiveIcon[index].enabled = false;
            uisShopTabInactiveIcon[index].enabled = true;
        }

        // The title goes back to SHOP whatever index was closed.
        uilShopTitle.text = "SHOP";
        CurrentMenu = -1;
    }

    public Transform getPreviewCharacterParentTransform()
    {
        return tPreviewCharacterParent;
    }

    /// <summary>
    /// Writes the fields straight into the currency's array slot: index 1 for premium, 0 for
    /// standard.
    /// </summary>
    public void setCurrencyTextColour(bool isPremiumCurrency, Color32 top, Color32 bottom, Color32 outline)
    {
        if (isPremiumCurrency)
        {
            currencyColour[1].gradientTop = top;
            currencyColour[1].gradientBottom = bottom;
            currencyColour[1].outline = outline;
        }
        else
        {
            currencyColour[0].gradientTop = top;
            currencyColour[0].gradientBottom = bottom;
            currencyColour[0].outline = outline;
        }
    }

    public TextColour getCurrencyTextColour(bool isPremiumCurrency)
    {
        if (isPremiumCurrency)
        {
            return currencyColour[1];
        }
        return currencyColour[0];
    }

    public ShopMenus getCurrentMenu()
    {
        // -1 is cast through unchanged when no tab is open.
        return (ShopMenus)CurrentMenu;
    }

    #region Enabling and Disabling Shop Script

    public void setShopScriptEnabled(bool status)
    {
        // Writes enabled only when the value changes.
        if (status != this.enabled)
        {
            this.enabled = status;
        }
    }

    #endregion
}
