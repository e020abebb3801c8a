using UnityEngine;
using System.Globalization;

/// <summary>
/// Shows and closes the menus and popups and keeps which one is current, which was open before,
/// and which menu lies beneath each popup. Also serves the UI texts, currency labels and the 3D
/// characters of the menus.
/// </summary>
public class MenuScript : MonoBehaviour
{
	/// <summary>
	/// Indexes of the UIText data file.
	/// </summary>
	public enum UITexts
	{
		BuyButton = 0,
		EquipButton = 1,
		Owned = 3,
		Locked = 4,
		Equipped = 5
	}

	// Set in the scene: one screen per Menus value, and the popups' labels.
	public GameObject[] goMenus;
	public UILabel uilMessagePopupText;
	public UILabel uilExitGamePopupText;
	public UILabel uilIAPPopupText;
	public OpeningSetController hOpeningSetController;
	public Transform[] tReviveButtons;
	public UILabel uilReviveCost;
	public LeaderboardScript hGameOverLeaderboard;

	/// <summary>
	/// Set to ask the run to resume after the pause menu closes.
	/// </summary>
	public int iResumeGameState;

	// Premium currency a revive costs.
	private const int reviveCost = 1;
	private const float designWidth = 1280;
	private const float designHeight = 720;

	private Menus currentMenu = MenuEnum.HIDDEN_NONE;
	private int previousMenu = -1;
	private Menus[] menuBeneathPopup;
	private bool isGameOverScene = false;
	private System.Action onIAPPopupClosed;
	private Menus menuBeneathMiniMap;

	private string[] uiTexts;
	private float resolutionFactor;
	private GameObject[] goGUICharacters;
	private int iAndroidBackTapState = 0;

	private GameController hGameController;
	private InGameController hInGameController;
	private ShopScript hShopScript;
	private TasksScript hTasksScript;
	private ChallengesScript hChallengesScript;
	private PauseMenuScript hPauseMenuScript;
	private PopupMenu hPopupMenu;
	private MiniMapGUIScript hMiniMapGUIScript;
	private MiniMapController hMiniMapController;
	private PlayerController hPlayerController;
	private NotificationSystemActionHandler hNotificationSystemActionHandler;

	void Awake()
	{
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		hInGameController = GameObject.Find("Player").GetComponent<InGameController>();
		uilReviveCost.text = parseCurrencyToString(reviveCost);
		uiTexts = hGameController.getFileData(DataFiles.UIText);
		menuBeneathPopup = new Menus[goMenus.Length];

		// The extra width, in UI units, of a screen wider than the design's, shared by both sides.
		resolutionFactor = (designHeight * Screen.width / Screen.height - designWidth) / 2;

		// Every GUI model is made up front, since shop items ask for them in their Init.
		goGUICharacters = new GameObject[System.Enum.GetNames(typeof(CharacterMeshes)).Length];
		for (int i = 0; i < goGUICharacters.Length; i++)
		{
			goGUICharacters[i] = (GameObject)Instantiate(Resources.Load("Characters/GUI/" + (CharacterMeshes)i, typeof(GameObject)));
			goGUICharacters[i].transform.parent = transform;
			goGUICharacters[i].SetActive(false);
		}
	}

	void Start()
	{
		hShopScript = goMenus[(int)Menus.Shop].GetComponent<ShopScript>();
		hTasksScript = goMenus[(int)Menus.Tasks].GetComponent<TasksScript>();
		hChallengesScript = goMenus[(int)Menus.ChallengesMenu].GetComponent<ChallengesScript>();
		hPauseMenuScript = goMenus[(int)Menus.PauseMenu].GetComponent<PauseMenuScript>();
		hPopupMenu = goMenus[(int)Menus.GenericPopup].GetComponent<PopupMenu>();
		hMiniMapGUIScript = goMenus[(int)Menus.MiniMap].GetComponent<MiniMapGUIScript>();
		hMiniMapController = GameObject.Find("Player").GetComponent<MiniMapController>();
		hPlayerController = GameObject.Find("Player").GetComponent<PlayerController>();
		hNotificationSystemActionHandler = GameObject.Find("Controllers").GetComponent<NotificationSystemActionHandler>();
		// Set up at start, as notifications act through it before any game over.
		hGameOverLeaderboard.Init();
		StartCoroutine(showMainMenu());
	}

	void Update()
	{
		if (iResumeGameState == (int)GameStates.GameStateResume)
		{
			iResumeGameState = (int)GameStates.GameStateNone;
			hInGameController.resumeGame();
		}
		handlerAndroidBackButton();
	}

	// The screens are hidden only once every script has found them in its Start.
	private System.Collections.IEnumerator showMainMenu()
	{
		yield return new WaitForEndOfFrame();
		for (int i = 0; i < goMenus.Length; i++)
		{
			NGUITools.SetActive(goMenus[i], false);
		}
		ShowMenu((int)Menus.MainMenu);
	}

	// The back key is latched on the frame it is released and acted on the next.
	void handlerAndroidBackButton()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && iAndroidBackTapState == 0)
		{
			iAndroidBackTapState = 2;
		}
		else if (iAndroidBackTapState == 2)
		{
			switch (currentMenu)
			{
				case Menus.MainMenu:
					showExitGamePopup("Quit the game?");
					break;
				case Menus.PauseMenu:
					hPauseMenuScript.hanleResumeButton();
					break;
				case Menus.GenericPopup:
					hitGenericPopupBackButton();
					break;
				case Menus.MiniMap:
					closeTheMiniMap();
					break;
				case Menus.IAP_Popup:
					handlerIAPPopupMenu(false);
					break;
				case Menus.Message_Popup:
					handlerMessagePopup();
					break;
				case Menus.ExitGame_Popup:
					handlerExitGamePopup(ExitGameOptions.No);
					break;
			}
			iAndroidBackTapState = 0;
		}
	}

	#region state
	public Menus getCurrentMenu()
	{
		return currentMenu;
	}

	public int getPreviousMenu()
	{
		return previousMenu;
	}

	public bool getIsItGameOverScene()
	{
		return isGameOverScene;
	}

	private static bool isPopup(int index)
	{
		return index == (int)Menus.IAP_Popup || index == (int)Menus.Message_Popup || index == (int)Menus.ExitGame_Popup || index == (int)Menus.GenericPopup || index == (int)Menus.CheatMenu;
	}

	public bool isPopupMenuActive()
	{
		return currentMenu == Menus.IAP_Popup || currentMenu == Menus.Message_Popup || currentMenu == Menus.ExitGame_Popup || currentMenu == Menus.GenericPopup;
	}

	/// <summary>
	/// Shows a menu and makes it current. A popup remembers the menu beneath it; a menu remembers
	/// the one it replaced as the previous menu.
	/// </summary>
	public void ShowMenu(int index)
	{
		if (index < 0)
		{
			return;
		}
		if (isPopup(index))
		{
			if (currentMenu != (Menus)index)
			{
				menuBeneathPopup[index] = currentMenu;
			}
		}
		else
		{
			if ((int)currentMenu >= 0 && (int)currentMenu != index)
			{
				previousMenu = (int)currentMenu;
			}
			// The opening set animates only behind the main menu.
			hOpeningSetController.toggleAnimationSet(index == (int)Menus.MainMenu);
			// The main menu starts afresh: the game over it may replace is no longer beneath anything.
			if (index == (int)Menus.MainMenu)
			{
				isGameOverScene = false;
				previousMenu = -1;
			}
			else if (index == (int)Menus.Revive || index == (int)Menus.GameOverMenu_0 || index == (int)Menus.GameOverMenu_1)
			{
				isGameOverScene = true;
			}
		}
		if (index == (int)Menus.MiniMap && currentMenu != Menus.MiniMap)
		{
			menuBeneathMiniMap = (int)currentMenu >= 0 ? currentMenu : (Menus)previousMenu;
		}
		currentMenu = (Menus)index;
		NGUITools.SetActive(goMenus[index], true);

		// The Shop, Tasks and Challenges screens run their own buttons and Back while open.
		if (index == (int)Menus.Shop)
		{
			hShopScript.setShopScriptEnabled(true);
			toggleMenuScriptStatus(false);
			AnalyticsController.LogEvent(AnalyticsEvents.ShopOpened.ToString());
		}
		else if (index == (int)Menus.Tasks)
		{
			hTasksScript.setTasksScriptEnabled(true);
			toggleMenuScriptStatus(false);
			AnalyticsController.LogEvent(AnalyticsEvents.TasksOpened.ToString());
		}
		else if (index == (int)Menus.ChallengesMenu)
		{
			hChallengesScript.setScriptEnabled(true);
			toggleMenuScriptStatus(false);
			AnalyticsController.LogEvent(AnalyticsEvents.ChallengesOpened.ToString());
		}
		else if (index == (int)Menus.PauseMenu)
		{
			hPauseMenuScript.SendMessage("init");
		}
		else if (index == (int)Menus.MiniMap)
		{
			// The explored tiles of all time, where the player is, and this run's share when the
			// map is opened during or after one.
			hMiniMapGUIScript.launchedDuringOrAfterARun(menuBeneathMiniMap == Menus.PauseMenu || menuBeneathMiniMap == Menus.GameOverMenu_1);
			hMiniMapGUIScript.updateMiniMapExplorationHighlights(hMiniMapController.getAllTimeExplorationStatusArray());
			ArrayIndex2D location = hMiniMapController.getLastUpdatedLocation();
			hMiniMapGUIScript.updateCurrentLocation(location.row, location.column, true);
			hMiniMapGUIScript.updateProgressBarOneTime(hMiniMapController.getOneTimeExplorationPercentage());
			hMiniMapGUIScript.updateProgressBarAllTIme(hMiniMapController.getAllTimeExplorationPercentage());
			AnalyticsController.LogEvent(AnalyticsEvents.MapOpened.ToString());
		}
		else if (index == (int)Menus.GameOverMenu_1)
		{
			hGameOverLeaderboard.ShowLeaderboard();
		}

		// A notification waiting for this menu pops up over it, one at a time.
		if (!isPopup(index) && NotificationController.getIsNotificationPopupAllowed())
		{
			NotificationController.pullNotification((Menus)index);
		}
	}

	/// <summary>
	/// Hides a menu. A popup gives the current menu back to the menu beneath it, so closing it twice
	/// does nothing more; a menu becomes the previous one, and none is current.
	/// </summary>
	public void CloseMenu(int index)
	{
		if (index < 0)
		{
			return;
		}
		NGUITools.SetActive(goMenus[index], false);
		if (isPopup(index))
		{
			if (currentMenu == (Menus)index)
			{
				currentMenu = menuBeneathPopup[index];
			}
		}
		else
		{
			previousMenu = index;
			currentMenu = MenuEnum.HIDDEN_NONE;
		}
		if (index == (int)Menus.Tasks)
		{
			hTasksScript.setTasksScriptEnabled(false);
		}
		else if (index == (int)Menus.GameOverMenu_1)
		{
			hGameOverLeaderboard.ClearLeaderboard();
		}
	}

	/// <summary>
	/// Closes the map and goes back to the menu it was opened from.
	/// </summary>
	public void closeTheMiniMap()
	{
		CloseMenu((int)Menus.MiniMap);
		ShowMenu((int)menuBeneathMiniMap);
	}

	public void toggleMenuScriptStatus(bool state)
	{
		if (this.enabled != state)
		{
			this.enabled = state;
		}
	}
	#endregion

	#region handlers
	/// <summary>
	/// The main menu's buttons, told apart by name.
	/// </summary>
	public void handlerMainMenu(Transform button)
	{
		switch (button.name)
		{
			case "Button_Play":
				StartCoroutine(hInGameController.launchGame());
				break;
			case "Button_Shop":
				ShowMenu((int)Menus.Shop);
				hShopScript.ShowMenu((int)ShopMenus.Home);
				hShopScript.ShowMenu((int)ShopMenus.Powerups);
				break;
			case "Button_Challenges":
				CloseMenu((int)Menus.MainMenu);
				ShowMenu((int)Menus.ChallengesMenu);
				hChallengesScript.ShowMenu((int)ChallengesSubMenus.MissionsMenu);
				hChallengesScript.ShowMenu((int)ChallengesSubMenus.MissionsTabs);
				break;
			case "Button_Tasks":
				CloseMenu((int)Menus.MainMenu);
				ShowMenu((int)Menus.Tasks);
				hTasksScript.ShowMenu((int)TasksSubMenus.AchievementsMenu);
				hTasksScript.ShowMenu((int)AchievementsMenuTabs.AchievementsTab);
				break;
			case "Button_CheatMenu":
				ShowMenu((int)Menus.CheatMenu);
				break;
		}
	}

	/// <summary>
	/// Revive spends premium currency and runs on, or offers more when there is too little; Skip
	/// ends the run.
	/// </summary>
	public void handlerReviveMenu(Transform button)
	{
		if (button == tReviveButtons[(int)ReviveMenuEvents.Revive])
		{
			if (hGameController.getUserPremiumCurrency() < reviveCost)
			{
				ShowIAPMenu(reviveCost, true);
				return;
			}
			hGameController.updateUserPremiumCurrency(-reviveCost);
			CloseMenu((int)Menus.Revive);
			hInGameController.revive();
		}
		else if (button == tReviveButtons[(int)ReviveMenuEvents.Skip])
		{
			CloseMenu((int)Menus.Revive);
			hInGameController.endRun();
		}
	}

	public void handlerGameOverMenu(GameOverMenuEvents gameOverEvent)
	{
		if (currentMenu == Menus.GameOverMenu_0 || currentMenu == Menus.GameOverMenu_1)
		{
			hInGameController.procesClicksDeathMenu(gameOverEvent);
		}
	}

	/// <summary>
	/// The developers' cheat menu, a popup over the main menu.
	/// </summary>
	public void handlerCheatMenu(Transform button, CheatMenuButtonTypes type, int amount)
	{
		switch (type)
		{
			case CheatMenuButtonTypes.BackButton:
				CloseMenu((int)Menus.CheatMenu);
				break;
			case CheatMenuButtonTypes.StandardCurrency:
				hGameController.updateUserStandardCurrency(amount);
				break;
			case CheatMenuButtonTypes.PremiumCurrency:
				hGameController.updateUserPremiumCurrency(amount);
				break;
			case CheatMenuButtonTypes.MaximumSpeedStart:
				hPlayerController.setIsCheatFullSpeedEnabled(!hPlayerController.getIsCheatFullSpeedEnabled());
				break;
			case CheatMenuButtonTypes.NotificationRegisterOneButton:
				NotificationController.registerNotification(Menus.MainMenu, "Test", "A test notification.", NotificationCharacters.Sheeda, 1, "Notification^" + NotificationIDTag.CheatMenuNotification, CallBackFunction.TestNotification);
				break;
			case CheatMenuButtonTypes.NotificationRegisterTwoButton:
				NotificationController.registerNotification(Menus.MainMenu, "Test", "A test notification.", NotificationCharacters.Sheeda, 1, "Notification^" + NotificationIDTag.CheatMenuNotification, CallBackFunction.close, CallBackFunction.TestNotification);
				break;
			case CheatMenuButtonTypes.NotificationPull:
				NotificationController.pullNotification(menuBeneathPopup[(int)Menus.CheatMenu]);
				break;
			case CheatMenuButtonTypes.NotificationAction:
				hNotificationSystemActionHandler.ActionFunction(CallBackFunction.TestNotification);
				break;
		}
	}

	public void showMessagePopup(string message)
	{
		uilMessagePopupText.text = message;
		ShowMenu((int)Menus.Message_Popup);
	}

	public void handlerMessagePopup()
	{
		CloseMenu((int)Menus.Message_Popup);
	}

	public void showExitGamePopup(string message)
	{
		uilExitGamePopupText.text = message;
		ShowMenu((int)Menus.ExitGame_Popup);
	}

	/// <summary>
	/// No closes the question; Yes over the main menu quits the game, and over the pause menu ends
	/// the run.
	/// </summary>
	public void handlerExitGamePopup(ExitGameOptions option)
	{
		CloseMenu((int)Menus.ExitGame_Popup);
		if (option == ExitGameOptions.Yes && currentMenu == Menus.MainMenu)
		{
			Application.Quit();
		}
		else if (option == ExitGameOptions.Yes && currentMenu == Menus.PauseMenu)
		{
			CloseMenu((int)Menus.PauseMenu);
			hInGameController.quitRun();
		}
	}

	/// <summary>
	/// The map's Back returns to the menu it was opened from.
	/// </summary>
	public void handlerMiniMap(Transform button)
	{
		if (button.name == "Button_Back")
		{
			closeTheMiniMap();
		}
	}

	/// <summary>
	/// The popup shown when the balance is too low for a purchase; onClosed runs when it closes.
	/// </summary>
	public void ShowIAPMenu(int cost, bool isPremium, System.Action onClosed = null)
	{
		onIAPPopupClosed = onClosed;
		uilIAPPopupText.text = "You need " + parseCurrencyToString(cost) + (isPremium ? " marbles" : " coins");
		ShowMenu((int)Menus.IAP_Popup);
		AnalyticsController.LogEvent(AnalyticsEvents.IAPPopupDisplayed.ToString());
	}

	/// <summary>
	/// Cancel closes the popup; Buy also leads to the shop's IAP tab, except over a run's revive offer.
	/// </summary>
	public void handlerIAPPopupMenu(bool buy)
	{
		CloseMenu((int)Menus.IAP_Popup);
		if (buy && currentMenu == Menus.Shop)
		{
			hShopScript.CloseMenu((int)hShopScript.getCurrentMenu());
			hShopScript.ShowMenu((int)ShopMenus.IAPs);
		}
		else if (buy && currentMenu != Menus.Revive)
		{
			GameObject.Find("Controllers").GetComponent<NotificationSystemActionHandler>().showShopIAPTab();
		}
		AnalyticsController.LogEvent((buy ? AnalyticsEvents.IAPPopupBuyButton : AnalyticsEvents.IAPPopupCancelButton).ToString());
		if (onIAPPopupClosed != null)
		{
			System.Action onClosed = onIAPPopupClosed;
			onIAPPopupClosed = null;
			onClosed();
		}
	}

	public void showGenericPopup()
	{
		ShowMenu((int)Menus.GenericPopup);
	}

	public void closeGenericPopup()
	{
		CloseMenu((int)Menus.GenericPopup);
		NotificationController.setIsNotificationPopupAllowed(true);
	}

	/// <summary>
	/// Back on the generic popup acts as its first button.
	/// </summary>
	public void hitGenericPopupBackButton()
	{
		hPopupMenu.buttonHandler(0);
	}

	public void postScoreToFacebookFromGameOverMenu()
	{
		hGameOverLeaderboard.handlerLeaderboardButtons(LeaderboardButtonHandler.LeaderboardButtons.FacebookPost);
	}

	public void postDailyChallengeCompletionToFacebookFromGameOverMenu()
	{
		hGameOverLeaderboard.PostToFacebookDailyChallengeCompleted();
	}

	public void loginToFacebookFromGameOverMenu()
	{
		hGameOverLeaderboard.LogInToFacebook();
	}
	#endregion

	#region texts
	public string parseCurrencyToString(int amount)
	{
		return amount.ToString("N0", CultureInfo.InvariantCulture);
	}

	public string getLocalizedUIText(int index)
	{
		return uiTexts[index];
	}

	public string getLocalizedUIText(UITexts text)
	{
		return getLocalizedUIText((int)text);
	}

	public float getResolutionFactor()
	{
		return resolutionFactor;
	}
	#endregion

	#region GUI characters
	/// <summary>
	/// Shows the skin's GUI model under the parent, playing its idle animation.
	/// </summary>
	public void displayGUICharacter(int skinID, Transform parent, Vector3 localPosition, Vector3 localEulerAngles, Vector3 localScale)
	{
		CharacterSkin skin = hGameController.getCharacterSkin(skinID);
		GameObject goCharacter = goGUICharacters[(int)skin.eMesh];
		goCharacter.transform.parent = parent;
		goCharacter.transform.localPosition = localPosition;
		goCharacter.transform.localEulerAngles = localEulerAngles;
		goCharacter.transform.localScale = localScale;
		goCharacter.SetActive(true);
		playGUICharacterAnimation(skin.eMesh, skin.idleAnimName, true);
	}

	public void disableGUICharacters()
	{
		foreach (GameObject goCharacter in goGUICharacters)
		{
			goCharacter.SetActive(false);
		}
	}

	public GameObject getCharacterGUIMesh(CharacterMeshes mesh)
	{
		return goGUICharacters[(int)mesh];
	}

	/// <summary>
	/// Plays the animation now, or after the one playing.
	/// </summary>
	public void playGUICharacterAnimation(CharacterMeshes mesh, string animationName, bool playNow)
	{
		Animation animation = goGUICharacters[(int)mesh].GetComponent<Animation>();
		if (playNow)
		{
			animation.Play(animationName);
		}
		else
		{
			animation.PlayQueued(animationName);
		}
	}
	#endregion
}
