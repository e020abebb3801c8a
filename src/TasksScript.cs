/*
 * Runs the Tasks screen of the menu. Start finds its controllers and UI nodes by scene path,
 * shifts the header groups by MenuScript's resolution factor, builds the achievement rows, and
 * then closes every panel. handlerTasksMenu turns tab and back taps into ShowMenu and CloseMenu
 * calls. These toggle the panels, move the tab buttons between y 52 and 58, swap the active and
 * inactive icons and keep CurrentMenu up to date. Back hands control back to MenuScript. All
 * methods depend on the references that Start stores.
 */
using System;
using UnityEngine;

#region TasksScript

/// <summary>
/// Menu screen with Home, Achievements and Settings panels. Start builds one entry per achievement,
/// and the script disables itself until the screen is opened, so Update runs only while it is
/// shown.
/// </summary>
public class TasksScript : MonoBehaviour
{
	#region Constant Members

	/// <summary>
	/// Local y of the first achievement row; later rows are placed below it.
	/// </summary>
	private const float fAchievementItemVerticalStartPosition = 34f;
	/// <summary>
	/// Size of tTasksHomeButtons; Start assigns the Achievements, Settings and Back slots.
	/// </summary>
	private const int iTasksHomeButtonsCount = 4;

	#endregion
	
	#region Accessors

	/// <summary>
	/// Cloned once per achievement by instantiateAchievementItem; each clone must carry an
	/// AchievementButtonHandler, whose itemIndex is set right after cloning.
	/// </summary>
	public GameObject achievementTemplate;
	public GameObject leaderboardPrefab;

	#endregion
	
	#region old private members
	
	/// <summary>
	/// TasksMenus value of the panel last passed to ShowMenu, or -1 after any CloseMenu call; the
	/// back key casts it to TasksMenus.
	/// </summary>
	int CurrentMenu;
	/// <summary>
	/// 0 means idle and 2 means a back press is waiting. It is set on one Update and handled
	/// on the next.
	/// </summary>
	int iAndroidBackTapState;
	
	/// <summary>
	/// Number of TasksMenus values; it sizes goTasksMenus and bounds the loop in closeAllMenus.
	/// </summary>
	int iTasksMenuCount;
	GameObject[] goTasksMenus;
	UILabel uilBuildVersion;	
	UILabel uilTitle;
	GameObject achievementsItemGroup;
	/// <summary>
	/// The row list and the handler list that follows are filled together, so position i in both
	/// refers to the same row.
	/// </summary>
	System.Collections.Generic.List<Transform> tAchievementItems;
	System.Collections.Generic.List<AchievementButtonHandler> hAchievementButtonHandler;
	/// <summary>
	/// Running counter that gives each new row its itemIndex, starting from 0.
	/// </summary>
	int index;
	
	Transform[] tTasksHomeButtons;
	UISprite[] uisTabActiveIcon, uisTabInactiveIcon;
	UILabel uilStandardCurrency, uilPremiumCurrency;

	/// <summary>
	/// y for the next row to be created; it drops by the row distance after each one, so after 3
	/// rows it is 34 - 3*27 = -47.
	/// </summary>
	float fAchievementItemVerticalPosition = fAchievementItemVerticalStartPosition;
	float fAchievementItemDistance = 27f;

	MenuScript hMenuScript;
	SoundController hSoundController;
	AchievementController hAchievementController;
	SettingsTabController hSettingsTabController;
	MissionsController hMissionsController;
	GameController hGameController;
	SocialRewardsController hSocialRewardsController;
	#endregion

	#region void Start() :: Core Function
	void Start()
	{
        hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
        hSoundController = GameObject.Find("SoundManager").GetComponent<SoundController>();
        hAchievementController = GameObject.Find("Player").GetComponent<AchievementController>();
        hSettingsTabController = transform.Find("SettingsTab").GetComponent<SettingsTabController>();
        hMissionsController = GameObject.Find("Player").GetComponent<MissionsController>();
        hGameController = GameObject.Find("Player").GetComponent<GameController>();
        hSocialRewardsController = GameObject.Find("GUIGroup/MenuGroup").GetComponent<SocialRewardsController>();

		iTasksMenuCount = Enum.GetValues(typeof(TasksMenus)).Length;
		goTasksMenus = new GameObject[iTasksMenuCount];
		
		goTasksMenus[(int) TasksMenus.Home] = transform.Find("TasksHome").gameObject;
		
		tTasksHomeButtons = new Transform[iTasksHomeButtonsCount];
		tTasksHomeButtons[(int)TasksMenuButtons.Achievements] = goTasksMenus[(int)TasksMenus.Home].transform.Find("Buttons/Tab_Achievements");
		tTasksHomeButtons[(int)TasksMenuButtons.Settings] = goTasksMenus[(int)TasksMenus.Home].transform.Find("Buttons/Tab_Settings");
		tTasksHomeButtons[(int)TasksMenuButtons.Back] = goTasksMenus[(int)TasksMenus.Home].transform.Find("Buttons/Button_Back");
		
		uilTitle = goTasksMenus[(int) TasksMenus.Home].transform.Find("TitleGroup/Text_Title").GetComponent<UILabel>();
		// The title group moves left by the resolution factor and the currency group moves right
		// by the same amount.
		Transform titleGroup = uilTitle.transform.parent;
		titleGroup.localPosition = new Vector3(titleGroup.localPosition.x - hMenuScript.getResolutionFactor(),titleGroup.localPosition.y,titleGroup.localPosition.z);
		
		Transform currencyGroup = goTasksMenus[(int) TasksMenus.Home].transform.Find("CurrencyGroup");
		currencyGroup.transform.localPosition = new Vector3(currencyGroup.localPosition.x + hMenuScript.getResolutionFactor(), currencyGroup.localPosition.y,currencyGroup.localPosition.z);
		uilStandardCurrency = currencyGroup.Find("StandardCurrency/Text_StandardCurrency").GetComponent<UILabel>();
		uilPremiumCurrency = currencyGroup.Find("PremiumCurrency/Text_PremiumCurrency").GetComponent<UILabel>();
		
		// One icon per tab with Home left out. Each tab's TasksMenus value is used directly as an
		// index into these arrays and into tTasksHomeButtons, so those values have to match the
		// button order.
		uisTabActiveIcon = new UISprite[iTasksMenuCount - 1];
		uisTabActiveIcon[0] = tTasksHomeButtons[0].Find("Background_Active").GetComponent<UISprite>();
		uisTabActiveIcon[1] = tTasksHomeButtons[1].Find("Background_Active").GetComponent<UISprite>();
		
		uisTabInactiveIcon = new UISprite[iTasksMenuCount - 1];
		uisTabInactiveIcon[0] = tTasksHomeButtons[0].Find("Background_Inactive").GetComponent<UISprite>();
		uisTabInactiveIcon[1] = tTasksHomeButtons[1].Find("Background_Inactive").GetComponent<UISprite>();
		
		goTasksMenus[(int)TasksMenus.AchievementsTab] = transform.Find("AchievementsTab").gameObject;
		goTasksMenus[(int)TasksMenus.Settings] = transform.Find("SettingsTab").gameObject;
		
		uilBuildVersion = goTasksMenus[(int) TasksMenus.Settings].transform.Find("Visual/Text_BuildVersion").GetComponent<UILabel>();
		uilBuildVersion.text = "Version: "+ ProdDebug.buildVersion.ToString();
		
		achievementsItemGroup = goTasksMenus[(int)TasksMenus.AchievementsTab].transform.Find("ItemGroup").gameObject;
        hAchievementButtonHandler = new System.Collections.Generic.List<AchievementButtonHandler>();
        tAchievementItems = new System.Collections.Generic.List<Transform>();
        
        // Reset before the rows are built so their itemIndex values run 0, 1, 2, and so on.
        index = 0;
        
        instantiateAchievementItem();
        
		// Leaves every panel hidden and the script disabled until the screen is opened.
		Init();
	}

	void Init()
	{
		CurrentMenu = -1;
		closeAllMenus();
		setTasksScriptEnabled(false);
	}
	/// <summary>
	/// Repeats only Init; the lookups and achievement rows made in Start are kept.
	/// </summary>
	void Restart()
	{
		Init();
	}
	#endregion
	
	#region void Update() :: To check events (touch) on every frame
	void Update()
	{
		handlerAndroidBackButton();
	}
	#endregion
	
	#region :: Event Handlers
	
	void handlerAndroidBackButton()
	{
		// Escape is the back key on Android. The press is only recorded here and acted on in the
		// next Update. A new press is ignored while one is pending.
		if(Input.GetKeyDown(KeyCode.Escape) && iAndroidBackTapState == 0)
		{
			iAndroidBackTapState = 2;
		}
		else if(iAndroidBackTapState == 2)
		{
			// The menu MenuScript reports decides the action; in any other menu the press is
			// dropped, but the state is still reset below.
			Menus hCurrentMenu = hMenuScript.getCurrentMenu();
			switch(hCurrentMenu)
			{
				case Menus.Tasks:
					// Goes through the same path as tapping the on-screen Back button, by passing
					// that button's transform.
					handlerTasksMenu(tTasksHomeButtons[(int)TasksMenuButtons.Back],(TasksMenus)CurrentMenu);
					break;
				case Menus.Message_Popup:
					hMenuScript.handlerMessagePopup();
					break;
				case Menus.GenericPopup:
					hMenuScript.hitGenericPopupBackButton();
					break;
			}
			// Cleared after handling so the next Escape press can be recorded.
			iAndroidBackTapState = 0;
		}
	}
	
	#region :: Event Handlers :: TasksMenu
	/// <summary>
	/// Picks the action by comparing the tapped transform with the stored button references; any
	/// other transform does nothing.
	/// </summary>
	public void handlerTasksMenu(Transform buttonTransform,TasksMenus menuType)
	{
        if (buttonTransform == tTasksHomeButtons[(int)TasksMenuButtons.Back])
		{
			// Back returns to the game-over menu if the screen was opened from it or on the game-over scene,
			// and to the main menu otherwise.
			if (hMenuScript.getPreviousMenu() == (int)Menus.GameOverMenu_1 || hMenuScript.getIsItGameOverScene()) // as on back button of game menu or 
			{
				// The open tab is closed before Home; each CloseMenu call sets CurrentMenu back to
				// -1.
				CloseMenu(CurrentMenu);
	            CloseMenu((int)TasksMenus.Home);
	            setTasksScriptEnabled(false);
	
				// MenuScript is re-enabled before it closes Tasks and shows the next menu.
				hMenuScript.toggleMenuScriptStatus(true);
            	hMenuScript.CloseMenu((int)Menus.Tasks);
				hMenuScript.ShowMenu((int)Menus.GameOverMenu_1);
			}
			else // as on back button of mainmenu
			{
				CloseMenu(CurrentMenu);
				CloseMenu((int)TasksMenus.Home);
	            setTasksScriptEnabled(false);
	
				hMenuScript.toggleMenuScriptStatus(true);
            	hMenuScript.CloseMenu((int)Menus.Tasks);
				hMenuScript.ShowMenu((int)Menus.MainMenu);
			}
			// Only the back path plays a sound here; the tab paths get theirs from each ShowMenu
			// call.
			hSoundController.playGUISound(GUISounds.ButtonTap);
		}
		else if (buttonTransform == tTasksHomeButtons[(int)TasksMenuButtons.Achievements])
		{
			// Hides whichever tab was open, then shows Home and the chosen tab, so CurrentMenu
			// ends up as the tab.
			CloseMenu(CurrentMenu);
			ShowMenu((int)TasksMenus.Home);
			ShowMenu((int)TasksMenus.AchievementsTab);
		}
		else if (buttonTransform == tTasksHomeButtons[(int)TasksMenuButtons.Settings])
		{
			CloseMenu(CurrentMenu);
			ShowMenu((int)TasksMenus.Home);
			ShowMenu((int)TasksMenus.Settings);
		}
	}
	#endregion
	#endregion

	#region :: TasksMenu 	        	
	public void ShowMenu(int index)
	{
		// -1 means there is no panel, so the call does nothing.
		if (index == -1) return;
		
		CurrentMenu = index;
		hSoundController.playGUISound(GUISounds.ButtonTap);
		if (index == (int) TasksMenus.Home) 
		{
			updateCurrencyOnHeader();
			NGUITools.SetActive(goTasksMenus[(int) TasksMenus.Home], true);
		} 
		else if (index == (int) TasksMenus.AchievementsTab) 
		{
			// Row i is refreshed from achievement i of the controller, so the handler list order
			// must follow the controller's achievement order.
			for (int i=0; i<hAchievementButtonHandler.Count; i++)
			{
				hAchievementButtonHandler[i].initAchievementItem(hAchievementController.getAchievementDetail(i));
			}
			NGUITools.SetActive(goTasksMenus[(int) TasksMenus.AchievementsTab], true);
			// Raises the active tab button to y 52; CloseMenu lowers it back to 58.
			tTasksHomeButtons[index].localPosition = new Vector3(tTasksHomeButtons[index].localPosition.x, 52.0f, tTasksHomeButtons[index].localPosition.z);
			uilTitle.text = "Achievements";
			// Each time the Achievements tab is opened, it counts toward the ViewAchievements
			// mission.
			hMissionsController.incrementMissionCount(MissionTypes.ViewAchievements);
			// Scrolls the list back to its start each time the tab opens.
			achievementsItemGroup.GetComponent<UIScrollView>().ResetPosition();
		}
		else if (index == (int) TasksMenus.Settings)
		{
			// The settings controller is enabled before its panel is shown and its Facebook
			// buttons are refreshed.
			hSettingsTabController.setScriptEnabled(true);
			NGUITools.SetActive (goTasksMenus[(int) TasksMenus.Settings], true);
			tTasksHomeButtons[index].localPosition = new Vector3(tTasksHomeButtons[index].localPosition.x, 52.0f, tTasksHomeButtons[index].localPosition.z);
			hSettingsTabController.updateFacebookButtons();
			uilTitle.text = "Settings";
		}
		// Home has no tab icon, so only the two tabs swap to their active sprite.
		if (index != (int) TasksMenus.Home) 
		{
			uisTabActiveIcon[index].enabled = true;
			uisTabInactiveIcon[index].enabled = false;
		}
	}
	
	void CloseMenu(int index)
	{
		// A CurrentMenu of -1 passed in when nothing is open is ignored here.
		if (index == -1) return;
		
		if (index == (int) TasksMenus.Home) 
		{
			// The currency labels are refreshed even when Home is being hidden.
			updateCurrencyOnHeader();
			NGUITools.SetActive (goTasksMenus[(int) TasksMenus.Home], false);
		}
		else if (index == (int) TasksMenus.AchievementsTab) 
		{
			NGUITools.SetActive (goTasksMenus[(int) TasksMenus.AchievementsTab], false);
			tTasksHomeButtons[index].localPosition = new Vector3(tTasksHomeButtons[index].localPosition.x, 58.0f, tTasksHomeButtons[index].localPosition.z);
		}
		else if (index == (int) TasksMenus.Settings)
		{
			NGUITools.SetActive(goTasksMenus[(int) TasksMenus.Settings], false);
			tTasksHomeButtons[index].localPosition = new Vector3(tTasksHomeButtons[index].localPosition.x, 58.0f, tTasksHomeButtons[index].localPosition.z);
			hSettingsTabController.setScriptEnabled(false);
		}
		if (index != (int) TasksMenus.Home) 
		{
			uisTabActiveIcon[index].enabled = false;
			uisTabInactiveIcon[index].enabled = true;
		}
		// The title and CurrentMenu are reset for every index closed, whichever panel it was.
		uilTitle.text = "Tasks";
		CurrentMenu = -1;
	}
	#endregion
	
	#region	void instantiateAchievementItem()
	/// <summary>
	/// Creates one row for each achievement the controller reports and stacks them down from the
	/// start position.
	/// </summary>
	void instantiateAchievementItem()
	{
		for(int i=0; i<hAchievementController.getAchievementCount(); i++)
		{
			GameObject AchievementItem = Instantiate(achievementTemplate,Vector3.zero,Quaternion.identity) as GameObject;
			// The parent is set before the local position so the coordinates are relative to
			// ItemGroup.
			AchievementItem.transform.parent = achievementsItemGroup.transform;
			AchievementItem.transform.localPosition = new Vector3(0, fAchievementItemVerticalPosition, 0);
			// Setting transform.parent keeps the world scale, which can change the local scale, so
			// it is put back to 1.
			AchievementItem.transform.localScale = new Vector3(1,1,1);
			tAchievementItems.Add(AchievementItem.transform);
			hAchievementButtonHandler.Add(AchievementItem.GetComponent<AchievementButtonHandler>());
			// Assigns the current counter value and then increments it.
			AchievementItem.GetComponent<AchievementButtonHandler>().itemIndex = index++;
			fAchievementItemVerticalPosition -= fAchievementItemDistance;
		}
	}
	#endregion

	#region void shiftAchievementItemsVertically(bool direction, int index)
	/// <summary>
	/// Moves every row after index by 13 units, down when direction is true and up when false; for
	/// example, with 5 rows and index 2, rows 3 and 4 move. The last row returns early because
	/// there is nothing below it.
	/// </summary>
	public void shiftAchievementItemsVertically(bool direction, int index)
	{
		if(tAchievementItems.Count == index+1)
		{
			return;
		}
	
		if(direction == true)
		{
			// The two loops use different list counts, which give the same bound because both
			// lists are filled together.
			for(int i=index+1; i<hAchievementButtonHandler.Count; i++)
			{
				tAchievementItems[i].localPosition = new Vector3(tAchievementItems[i].localPosition.x, tAchievementItems[i].localPosition.y-13.0f, tAchievementItems[i].localPosition.z);
			}
		}
		else
		{
			for(int i=index+1; i<tAchievementItems.Count; i++)
			{
				tAchievementItems[i].localPosition = new Vector3(tAchievementItems[i].localPosition.x, tAchievementItems[i].localPosition.y+13.0f, tAchievementItems[i].localPosition.z);
			}
		}
	}
	#endregion

	#region void closeAllAchievementItems()
	/// <summary>
	/// Collapses every row by calling maximizeAchievementItem(false) on each handler.
	/// </summary>
	public void closeAllAchievementItems()
	{
		for(int i=0; i<hAchievementButtonHandler.Count; i++)
		{
			hAchievementButtonHandler[i].maximizeAchievementItem(false);
		}
	}	
	#endregion

	#region void toggleTutorialButton( bool state )
	public void toggleTutorialButton( bool state )
	{
		hSettingsTabController.toggleTutorialButton( state );
	}
	#endregion
	
	#region void closeAllMenus()
	/// <summary>
	/// Calls CloseMenu for every TasksMenus value, which leaves CurrentMenu at -1, the title at
	/// "Tasks" and both tab icons inactive.
	/// </summary>
	public void closeAllMenus()
	{
		for (int i = 0; i < iTasksMenuCount; i++) 
		{
			CloseMenu(i);
		}
	}
	#endregion

	#region void updateCurrencyOnHeader()
	public void updateCurrencyOnHeader()
	{
		// Both balances come from GameController and are formatted by MenuScript.
		uilStandardCurrency.text = hMenuScript.parseCurrencyToString(hGameController.getUserStandardCurrency());
		uilPremiumCurrency.text = hMenuScript.parseCurrencyToString(hGameController.getUserPremiumCurrency());
	}
	#endregion

	#region void setTasksScriptEnabled(bool state)
	public void setTasksScriptEnabled(bool state)
	{
		// When the script is disabled, Unity stops calling Update, which stops back-key handling
		// while the screen is hidden.
		if(this.enabled != state)
		{
			this.enabled = state;
		}
	}
	#endregion

}

#endregion
