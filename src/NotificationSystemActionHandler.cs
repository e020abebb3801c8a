/*
 * Turns a notification's callback value into a UI or game action, using components found on fixed
 * scene objects when the behaviour starts. ActionFunction hands each handled value to a public
 * method, and most of those open a target menu, then a submenu, then a tab through MenuScript and
 * the child menu scripts. Each screen method first reads MenuScript's current and previous menu.
 * If either is the first game over menu, the method closes only a shop or minimap and, in most
 * methods, the top menu; otherwise closeAllOpenMenus closes menus recursively. The cached
 * references are null until Start has run, so ActionFunction must not be called before then.
 */
using UnityEngine;

#pragma warning disable

public class NotificationSystemActionHandler : MonoBehaviour {
    private InGameController hInGameController;
    private GameController hGameController;
    private MenuScript hMenuScript; 
	private ShopScript hShopScript;
	private ChallengesScript hChallengesScript;
	private TasksScript hTasksScript;
	private PowerupController hPowerupController;
	
	// Use this for initialization
	void Start () {
		// GameObject.Find returns null for a missing path, so each lookup here throws if its named
		// object is absent from the scene; three of the components come from the same Player
		// object.
		hInGameController = GameObject.Find("Player").GetComponent<InGameController>();
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
		hShopScript = GameObject.Find("GUIGroup/MenuGroup/Shop").GetComponent<ShopScript>();
		hChallengesScript = GameObject.Find("GUIGroup/MenuGroup/Challenges").GetComponent<ChallengesScript>();
		hTasksScript = GameObject.Find("GUIGroup/MenuGroup/Tasks").GetComponent<TasksScript>();
		hPowerupController = GameObject.Find("Player").GetComponent<PowerupController>();
	}

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.K))
        {
        }
    }

	/// <summary>
	/// close does nothing here on purpose, and any value that no branch handles is ignored the same
	/// way.
	/// </summary>
	public void ActionFunction(CallBackFunction givenAction)
	{
		if(givenAction==CallBackFunction.close)
		{
	
		}
		else if(givenAction==CallBackFunction.PostScoreToFacebook)
		{
			hMenuScript.postScoreToFacebookFromGameOverMenu();
		}
		else if(givenAction==CallBackFunction.PostDailyChallengeCompletedToFacebook)
		{
			hMenuScript.postDailyChallengeCompletionToFacebookFromGameOverMenu();
		}
		else if(givenAction==CallBackFunction.LoginToFacebook)
		{
			hMenuScript.loginToFacebookFromGameOverMenu();
		}
		
		else if(givenAction==CallBackFunction.StartRun)
		{
			startRun();
		}
		else if(givenAction==CallBackFunction.ShowLeaderboard)
		{
				showLeaderboard();
		}
		else if(givenAction==CallBackFunction.ShowMissions)
		{
			showMissions();
		}
		else if(givenAction==CallBackFunction.ShowDailyBonus)
		{
			showDailyBonus();
		}
		else if(givenAction==CallBackFunction.ShowAchievements)
		{
			showAchievements();
		}
		else if(givenAction==CallBackFunction.ShowSettings)
		{
			showSettings();
		}
		else if(givenAction==CallBackFunction.ShowShopPowerupsTab)
		{
			showShopPowerupsTab();
		}
		else if(givenAction==CallBackFunction.ShowShopUtilitiesTab)
		{
			showShopUtilitiesTab();
		}
		else if(givenAction==CallBackFunction.ShowShopIAPTab)
		{
			showShopIAPTab();
		}
		else if(givenAction==CallBackFunction.ShowShopCostumes)
		{
			showShopCostumes();
		}
		else if(givenAction==CallBackFunction.ShowShopAccessories)
		{
			// The accessories request always passes skin id 0.
			showShopAccessories(0);
		}
		else if(givenAction==CallBackFunction.ShowMap)
		{
			showMap();
		}
		
	}
	
	/// <summary>
	/// Closes menus recursively until MenuScript reports a negative current menu. A shop or minimap
	/// is closed through its own call and followed by another pass. Any other menu is closed by id,
	/// which ends this call, unless it is the IAP popup or cheat menu. Those two are closed by id a
	/// second time and then followed by another pass. The second check tests the value read on
	/// entry, not the menu left after closing.
	/// </summary>
	private void closeAllOpenMenus()
	{
		Menus hCurrentMenu = hMenuScript.getCurrentMenu();
		Menus hPreviousMenu = (Menus)hMenuScript.getPreviousMenu();
		
		// A negative current menu id is the stop case for the recursion; the int cast lets it be
		// compared against zero.
		if((int)hCurrentMenu>=0)
		{
			if(hCurrentMenu==Menus.Shop)
			{
				hShopScript.closeTheShopMenu();
				closeAllOpenMenus();
			}
			else if(hCurrentMenu==Menus.MiniMap)
			{
				hMenuScript.closeTheMiniMap();
				closeAllOpenMenus();
			}
			else
			{
				hMenuScript.CloseMenu((int)hCurrentMenu);
			}
			if(hCurrentMenu==Menus.IAP_Popup||hCurrentMenu==Menus.CheatMenu)
			{
				hMenuScript.CloseMenu((int)hCurrentMenu);
				closeAllOpenMenus();
			}
		}
	}
	
	
	
	/// <summary>
	/// Menus are closed before the state is read, so the check below sees what is left afterwards.
	/// If the first game over menu is still current or previous, the start goes through the death
	/// menu's Play handling; otherwise launchGame runs as a coroutine owned by this behaviour.
	/// </summary>
	public void startRun()
	{
		closeAllOpenMenus();
		
		Menus hCurrentMenu = hMenuScript.getCurrentMenu();
		Menus hPreviousMenu = (Menus)hMenuScript.getPreviousMenu();
		
		if(hCurrentMenu==Menus.GameOverMenu_1||hPreviousMenu==Menus.GameOverMenu_1)
		{
			hInGameController.procesClicksDeathMenu(GameOverMenuEvents.Play);
		}
		else
		{
			StartCoroutine(hInGameController.launchGame());
		}
	}
	
	
	/// <summary>
	/// From the first game over menu this only closes an open shop or minimap and opens nothing.
	/// From anywhere else it closes all menus and opens the leaderboard inside the challenges menu.
	/// </summary>
	public void showLeaderboard()
	{
		Menus hCurrentMenu = hMenuScript.getCurrentMenu();
		Menus hPreviousMenu = (Menus)hMenuScript.getPreviousMenu();
		if(hCurrentMenu==Menus.GameOverMenu_1||hPreviousMenu==Menus.GameOverMenu_1)
		{
			if(hCurrentMenu==Menus.Shop)
			{
				hShopScript.closeTheShopMenu();
			}
			else if(hCurrentMenu==Menus.MiniMap)
			{
				hMenuScript.closeTheMiniMap();
			}
		}
		else
		{
			closeAllOpenMenus();
			// The top menu is shown first and then its submenu id, the same order every show
			// method here follows.
			hMenuScript.ShowMenu((int)Menus.ChallengesMenu);
			hChallengesScript.ShowMenu((int)ChallengesSubMenus.LeaderboardMenu);
		}
	}
	
/// <summary>
/// Unlike the later show methods, the game over path here closes only a shop or minimap and leaves
/// the current menu open. The challenges menu is then shown on both paths.
/// </summary>
public void showMissions()
	{
		Menus hCurrentMenu = hMenuScript.getCurrentMenu();
		Menus hPreviousMenu = (Menus)hMenuScript.getPreviousMenu();
		if(hCurrentMenu==Menus.GameOverMenu_1||hPreviousMenu==Menus.GameOverMenu_1)
		{
			if(hCurrentMenu==Menus.Shop)
			{
				hShopScript.closeTheShopMenu();
			}
			else if(hCurrentMenu==Menus.MiniMap)
			{
				hMenuScript.closeTheMiniMap();
			}
		}
		else
		{
			closeAllOpenMenus();
		}
		hMenuScript.ShowMenu((int)Menus.ChallengesMenu);
		hChallengesScript.ShowMenu((int)ChallengesSubMenus.MissionsMenu);
		// A second ShowMenu call on the same script selects the missions tab after the missions
		// submenu; showDailyBonus differs only in the tab id.
		hChallengesScript.ShowMenu((int)ChallengesSubMenus.MissionsTabs);
	}
	
	public void showDailyBonus()
	{
		Menus hCurrentMenu = hMenuScript.getCurrentMenu();
		Menus hPreviousMenu = (Menus)hMenuScript.getPreviousMenu();
		if(hCurrentMenu==Menus.GameOverMenu_1||hPreviousMenu==Menus.GameOverMenu_1)
		{
			if(hCurrentMenu==Menus.Shop)
			{
				hShopScript.closeTheShopMenu();
			}
			else if(hCurrentMenu==Menus.MiniMap)
			{
				hMenuScript.closeTheMiniMap();
			}
		}
		else
		{
			closeAllOpenMenus();
		}
		hMenuScript.ShowMenu((int)Menus.ChallengesMenu);
		hChallengesScript.ShowMenu((int)ChallengesSubMenus.MissionsMenu);
		hChallengesScript.ShowMenu((int)ChallengesSubMenus.DailyBonusTab);
	}
	public void showAchievements()
	{
		Menus hCurrentMenu = hMenuScript.getCurrentMenu();
		Menus hPreviousMenu = (Menus)hMenuScript.getPreviousMenu();
		if(hCurrentMenu==Menus.GameOverMenu_1||hPreviousMenu==Menus.GameOverMenu_1)
		{
			if(hCurrentMenu==Menus.Shop)
			{
				hShopScript.closeTheShopMenu();
			}
			else if(hCurrentMenu==Menus.MiniMap)
			{
				hMenuScript.closeTheMiniMap();
			}
			// getCurrentMenu is read again here instead of using hCurrentMenu. After a shop or
			// minimap has closed, the menu that is current at that point is the one closed.
			// Settings, the shop methods and showMap use the same step.
			hMenuScript.CloseMenu((int)hMenuScript.getCurrentMenu());
		}
		else
		{
			closeAllOpenMenus();
		}
		hMenuScript.ShowMenu((int)Menus.Tasks);
		hTasksScript.ShowMenu((int)TasksSubMenus.AchievementsMenu);
		// Both the submenu and the tab go through TasksScript.ShowMenu as plain ints from
		// different enums; showSettings differs only in passing SettingsTab.
		hTasksScript.ShowMenu((int)AchievementsMenuTabs.AchievementsTab);
	}
	public void showSettings()
	{
		Menus hCurrentMenu = hMenuScript.getCurrentMenu();
		Menus hPreviousMenu = (Menus)hMenuScript.getPreviousMenu();
		if(hCurrentMenu==Menus.GameOverMenu_1||hPreviousMenu==Menus.GameOverMenu_1)
		{
			if(hCurrentMenu==Menus.Shop)
			{
				hShopScript.closeTheShopMenu();
			}
			else if(hCurrentMenu==Menus.MiniMap)
			{
				hMenuScript.closeTheMiniMap();
			}
			hMenuScript.CloseMenu((int)hMenuScript.getCurrentMenu());
		}
		else
		{
			closeAllOpenMenus();
		}
		hMenuScript.ShowMenu((int)Menus.Tasks);
		hTasksScript.ShowMenu((int)TasksSubMenus.AchievementsMenu);
		hTasksScript.ShowMenu((int)AchievementsMenuTabs.SettingsTab);
	}
	/// <summary>
	/// The four shop methods share one flow: clear menus, open the shop, then its tab strip, then
	/// one ShopMenuTabs entry.
	/// </summary>
	public void showShopPowerupsTab()
	{
		Menus hCurrentMenu = hMenuScript.getCurrentMenu();
		Menus hPreviousMenu = (Menus)hMenuScript.getPreviousMenu();
		if(hCurrentMenu==Menus.GameOverMenu_1||hPreviousMenu==Menus.GameOverMenu_1)
		{
			if(hCurrentMenu==Menus.Shop)
			{
				hShopScript.closeTheShopMenu();
			}
			else if(hCurrentMenu==Menus.MiniMap)
			{
				hMenuScript.closeTheMiniMap();
			}
			hMenuScript.CloseMenu((int)hMenuScript.getCurrentMenu());
		}
		else
		{
			closeAllOpenMenus();
		}
		hMenuScript.ShowMenu((int)Menus.Shop);
		hShopScript.ShowMenu((int)ShopSubMenus.MenuTabs);
		hShopScript.ShowMenu((int)ShopMenuTabs.PowerupTabGoodies);
	}
	public void showShopUtilitiesTab()
	{
		Menus hCurrentMenu = hMenuScript.getCurrentMenu();
		Menus hPreviousMenu = (Menus)hMenuScript.getPreviousMenu();
		if(hCurrentMenu==Menus.GameOverMenu_1||hPreviousMenu==Menus.GameOverMenu_1)
		{
			if(hCurrentMenu==Menus.Shop)
			{
				hShopScript.closeTheShopMenu();
			}
			else if(hCurrentMenu==Menus.MiniMap)
			{
				hMenuScript.closeTheMiniMap();
			}
			hMenuScript.CloseMenu((int)hMenuScript.getCurrentMenu());
		}
		else
		{
			closeAllOpenMenus();
		}
		hMenuScript.ShowMenu((int)Menus.Shop);
		hShopScript.ShowMenu((int)ShopSubMenus.MenuTabs);
		hShopScript.ShowMenu((int)ShopMenuTabs.PowerupTabUtility);
	}
	public void showShopIAPTab()
	{
		Menus hCurrentMenu = hMenuScript.getCurrentMenu();
		Menus hPreviousMenu = (Menus)hMenuScript.getPreviousMenu();
		if(hCurrentMenu==Menus.GameOverMenu_1||hPreviousMenu==Menus.GameOverMenu_1)
		{
			if(hCurrentMenu==Menus.Shop)
			{
				hShopScript.closeTheShopMenu();
			}
			else if(hCurrentMenu==Menus.MiniMap)
			{
				hMenuScript.closeTheMiniMap();
			}
			hMenuScript.CloseMenu((int)hMenuScript.getCurrentMenu());
		}
		else
		{
			closeAllOpenMenus();
		}
		hMenuScript.ShowMenu((int)Menus.Shop);
		hShopScript.ShowMenu((int)ShopSubMenus.MenuTabs);
		hShopScript.ShowMenu((int)ShopMenuTabs.IAPTabFreebies);
	}
	public void showShopCostumes()
	{
		Menus hCurrentMenu = hMenuScript.getCurrentMenu();
		Menus hPreviousMenu = (Menus)hMenuScript.getPreviousMenu();
		if(hCurrentMenu==Menus.GameOverMenu_1||hPreviousMenu==Menus.GameOverMenu_1)
		{
			if(hCurrentMenu==Menus.Shop)
			{
				hShopScript.closeTheShopMenu();
			}
			else if(hCurrentMenu==Menus.MiniMap)
			{
				hMenuScript.closeTheMiniMap();
			}
			hMenuScript.CloseMenu((int)hMenuScript.getCurrentMenu());
		}
		else
		{
			closeAllOpenMenus();
		}
		hMenuScript.ShowMenu((int)Menus.Shop);
		hShopScript.ShowMenu((int)ShopSubMenus.MenuTabs);
		hShopScript.ShowMenu((int)ShopMenuTabs.CostumesTab);
	}
	/// <summary>
	/// Opens the costumes tab by the same steps as showShopCostumes.
	/// </summary>
	public void showShopAccessories(int givenSkinID)
	{
		Menus hCurrentMenu = hMenuScript.getCurrentMenu();
		Menus hPreviousMenu = (Menus)hMenuScript.getPreviousMenu();
		if(hCurrentMenu==Menus.GameOverMenu_1||hPreviousMenu==Menus.GameOverMenu_1)
		{
			if(hCurrentMenu==Menus.Shop)
			{
				hShopScript.closeTheShopMenu();
			}
			else if(hCurrentMenu==Menus.MiniMap)
			{
				hMenuScript.closeTheMiniMap();
			}
			hMenuScript.CloseMenu((int)hMenuScript.getCurrentMenu());
		}
		else
		{
			closeAllOpenMenus();
		}
		hMenuScript.ShowMenu((int)Menus.Shop);
		hShopScript.ShowMenu((int)ShopSubMenus.MenuTabs);
		hShopScript.ShowMenu((int)ShopMenuTabs.CostumesTab);
	}
	/// <summary>
	/// Returns early when the minimap is already current, so it is not reopened. Otherwise menus
	/// are cleared as in the shop methods and the minimap is shown.
	/// </summary>
	public void showMap()
	{
		Menus hCurrentMenu = hMenuScript.getCurrentMenu();
		Menus hPreviousMenu = (Menus)hMenuScript.getPreviousMenu();
		if(hCurrentMenu==Menus.MiniMap)
		{
			return;
		}
		else if(hCurrentMenu==Menus.GameOverMenu_1||hPreviousMenu==Menus.GameOverMenu_1)
		{
			if(hCurrentMenu==Menus.Shop)
			{
				hShopScript.closeTheShopMenu();
			}
			else if(hCurrentMenu==Menus.MiniMap)
			{
				hMenuScript.closeTheMiniMap();
			}
			hMenuScript.CloseMenu((int)hMenuScript.getCurrentMenu());
		}
		else
		{
			closeAllOpenMenus();
		}
		hMenuScript.ShowMenu((int)Menus.MiniMap);
	}
}
