/*
 * Assembles the Game scene in code: it creates the scene's objects by path, adds the scripts each
 * one carries and fills the inspector fields those scripts read, using placeholder art. Load does
 * all of this in one pass. It relies on the order of its AddComponent calls, as its own comments
 * explain. The private helpers each build one screen or one prefab and return the component or
 * object that Load wires into a controller. The route table becomes positioned tiles in
 * PatchController's grid, and menuNames becomes the screen array that is indexed by Menus.
 */
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// The Game scene, as code since no scene file can be written: the objects the scripts find, the
/// scripts on them and their inspector fields. The art is blank placeholders.
/// </summary>
public static class GameScene
{
	// The screens under GUIGroup/MenuGroup, in the order of Menus.
	private static readonly string[] menuNames = { "MainMenu", "Pause", "GameOverMenu_0", "GameOverMenu_1", "Shop", "Challenges", "Revive", "Tasks", "IAP_Popup", "Message_Popup", "ExitGame_Popup", "MiniMap", "CheatMenu", "PopupGeneric" };

	/// <summary>
	/// Width of one route tile in world units. A tile at (row, column) is centred at ((column - 4)
	/// * 106, 0, (4 - row) * 106). So the start tile (4,4) sits at the origin and (2,5) at (106, 0,
	/// 212). Rows grow southward and columns eastward.
	/// </summary>
	private const float tileSize = 106;

	// The route: a loop run clockwise from the start tile (4,4), heading north. Each tile: row,
	// column, the heading it is entered with and the one it is left with.
	private static readonly int[,] route = { { 4, 4, 0, 0 }, { 3, 4, 0, 0 }, { 2, 4, 0, 2 }, { 2, 5, 2, 2 }, { 2, 6, 2, 1 }, { 3, 6, 1, 1 }, { 4, 6, 1, 1 }, { 5, 6, 1, 1 }, { 6, 6, 1, 3 }, { 6, 5, 3, 3 }, { 6, 4, 3, 0 }, { 5, 4, 0, 0 } };

	/// <summary>
	/// Runs once to build the whole scene. Every Find below expects the named child to exist under
	/// an object made by Engine.Create or Engine.Asset. Some handles are kept in locals and filled
	/// later, once the screens they point into have been built.
	/// </summary>
	public static void Load()
	{
		// The debug display, first so that its texts are there for the scripts below.
		GameObject goDebugInfo = Engine.Create("DebugInfo");
		// Each name is a child of DebugInfo. Each gets its GUIText before ProdDebug is added to
		// the parent.
		foreach (string text in new[] { "PatchIndex", "LevelIndex", "Difficulty", "Device", "PlayerSpeed" })
		{
			goDebugInfo.transform.Find(text).gameObject.AddComponent<GUIText>();
		}
		goDebugInfo.AddComponent<ProdDebug>();

		// The scene's lighting settings: the fog a run starts with, which leaving a landmark restores.
		RenderSettings.fogStartDistance = 30;
		RenderSettings.fogEndDistance = 90;

		// The player's scripts go on in the order their Start methods need: PatchController last.
		GameObject goPlayer = Engine.Create("Player");
		// The start tile's Start node lies at z -53, so the player begins 8 units into that tile,
		// along its northward run.
		goPlayer.transform.position = new Vector3(0, 0, -45);
		goPlayer.AddComponent<Rigidbody>();
		GameController hGameController = goPlayer.AddComponent<GameController>();
		goPlayer.AddComponent<MissionsController>();
		goPlayer.AddComponent<AchievementController>();
		SpecialOccasionsController hSpecialOccasionsController = goPlayer.AddComponent<SpecialOccasionsController>();
		goPlayer.AddComponent<PowerupController>();
		goPlayer.AddComponent<SwipeControls>();
		goPlayer.AddComponent<PlayerController>();
		InGameController hInGameController = goPlayer.AddComponent<InGameController>();
		goPlayer.AddComponent<MiniMapController>();
		goPlayer.AddComponent<LandmarksController>();
		// The character body gets a solid 1 by 2 by 1 box. The landmark collider gets a smaller
		// solid box that carries PlayerLandmarkCollider. Neither is a trigger, unlike the pickups
		// and obstacles below.
		box(goPlayer.transform.Find("CharacterGroup").gameObject, new Vector3(1, 2, 1), false);
		GameObject goLandmarkCollider = goPlayer.transform.Find("CharacterGroup/Colliders/PlayerLandmarkCollider").gameObject;
		box(goLandmarkCollider, new Vector3(0.5f, 0.5f, 0.5f), false);
		goLandmarkCollider.AddComponent<PlayerLandmarkCollider>();
		Transform tVermicelli = goPlayer.transform.Find("CharacterGroup/Vermicelli");
		tVermicelli.Find("Loop1/Visual").gameObject.AddComponent<Animation>();
		tVermicelli.Find("Loop2/Visual").gameObject.AddComponent<Animation>();
		tVermicelli.gameObject.AddComponent<VermicelliParticalEffect>();
		GameObject goHen = goPlayer.transform.Find("Hen").gameObject;
		// With no rotation on the player, a local z of -8 puts the hen at world z -53, on the
		// start tile's Start node behind the player.
		goHen.transform.localPosition = new Vector3(0, 0, -8);
		goHen.AddComponent<HenController>().chickenAwayEffect = Engine.Asset("ChickenAwayEffect");

		// The sound, camera, sky, Patches and Obstacles objects get no fields set here. Patches
		// and Obstacles get no script at all.
		Engine.Create("SoundManager").AddComponent<SoundController>();
		Engine.Create("MainCameraGroup/Main Camera").AddComponent<Camera>();
		Engine.Create("MainCameraGroup/Main Camera/Sky");
		Engine.Create("Patches");
		Engine.Create("Obstacles");

		GameObject goControllers = Engine.Create("Controllers");
		// ElementsGenerator is given every spawnable prefab. Each helper below builds one prefab
		// and sets its spoolSize: 8 for obstacles, 24 for props and 150 for coins.
		ElementsGenerator hElementsGenerator = goControllers.AddComponent<ElementsGenerator>();
		// Obstacles are named after the kinds of the collision events.
		hElementsGenerator.obstaclePrefabs = new[] { obstacle("RoadDivider", ObstacleType.JumpOnly), obstacle("SignBoard", ObstacleType.SlideOnly), obstacle("Cart", ObstacleType.JumpAndSlide), obstacle("Truck", ObstacleType.StrafeOnly), movingObstacle("Rickshaw") };
		hElementsGenerator.propPrefabs = new[] { prop("Tree", PropType.Static), prop("Lamp", PropType.Animated), prop("AdBillboard", PropType.AdBillboards) };
		// Each powerup prefab is the asset named after its Powerups value, with a PowerupElement
		// and a 1.5-unit trigger. The premium currency and daily challenge pickups are built the
		// same way but kept in their own fields.
		hElementsGenerator.powerupPrefabs = new[] { collectable(Powerups.Magnetism), collectable(Powerups.MultiplierDoubler), collectable(Powerups.RickshawRider), collectable(Powerups.ChickenAway), collectable(Powerups.Vermicelli) };
		hElementsGenerator.premiumCurrencyPrefab = collectable(Powerups.PremiumCurrency);
		hElementsGenerator.dailyChallengePrefab = collectable(Powerups.DailyChallenge);
		// Coins are built here rather than through collectable. They carry CurrencyElement instead
		// of PowerupElement, with spoolSize 150 and a 1-unit trigger box.
		hElementsGenerator.standardCurrencyPrefab = Engine.Asset("Coin");
		hElementsGenerator.standardCurrencyPrefab.AddComponent<CurrencyElement>().spoolSize = 150;
		box(hElementsGenerator.standardCurrencyPrefab, Vector3.one, true);
		// The billboard ads start with a fresh, empty Material.
		goControllers.AddComponent<AdsController>().billboardAdsMaterial = new Material();
		goControllers.AddComponent<AdMobController>();
		goControllers.AddComponent<NotificationSystemActionHandler>();
		goControllers.AddComponent<PushManager>();

		// PatchController is added after every other script on the player and after those on
		// Controllers. Its grid is 10 rows of 10 cells, indexed as [row].column[column], which
		// matches the route's row and column.
		PatchController hPatchController = goPlayer.AddComponent<PatchController>();
		hPatchController.patchTileRow = new PatchGridRow[10];
		for (int i = 0; i < 10; i++)
		{
			hPatchController.patchTileRow[i] = new PatchGridRow { column = new GameObject[10] };
		}
		// The cells off the route hold a blank tile with no PatchProperties: an empty cell.
		GameObject goEmptyTile = Engine.Asset("EmptyTile");
		// Every cell first holds the same EmptyTile object rather than a copy per cell. Route
		// cells are overwritten next, so any cell the route does not visit stays empty.
		foreach (PatchGridRow row in hPatchController.patchTileRow)
		{
			for (int i = 0; i < row.column.Length; i++)
			{
				row.column[i] = goEmptyTile;
			}
		}
		// Each route entry becomes a placed tile in its own cell. For the entry {2, 4, 0, 2}, tile
		// builds Tile2-4 at (0, 0, 212), and because its two headings differ it becomes a turn.
		for (int i = 0; i < route.GetLength(0); i++)
		{
			hPatchController.patchTileRow[route[i, 0]].column[route[i, 1]] = tile(route[i, 0], route[i, 1], (Directions)route[i, 2], (Directions)route[i, 3]);
		}

		GameObject goHUD = Engine.Create("GUIGroup/HUDGroup");
		// The HUD's score, coin and powerup labels go straight into HUDController's fields.
		HUDController hHUDController = goHUD.AddComponent<HUDController>();
		hHUDController.goHUDPanel = goHUD.transform.Find("Panel").gameObject;
		hHUDController.uilScore = label(goHUD.transform, "Panel/Score");
		hHUDController.uilCurrency = label(goHUD.transform, "Panel/Coins");
		hHUDController.uilPowerup = label(goHUD.transform, "Panel/Powerup");
		sprite(goHUD.transform, "Panel/Button_Pause", "Button_Pause").gameObject.AddComponent<PauseHUDButtonHandler>();
		// One button per utility, named Button_Headstart and Button_ScoreBooster from the enum
		// names. Each button's script is told which utility it uses.
		foreach (Utilities utility in new[] { Utilities.Headstart, Utilities.ScoreBooster })
		{
			sprite(goHUD.transform, "Panel/Button_" + utility, "Button_" + utility).gameObject.AddComponent<UtilityHUDButton>().utility = utility;
		}

		GameObject goMenuGroup = Engine.Create("GUIGroup/MenuGroup");
		// goMenus[i] is the screen named menuNames[i]. Any code that indexes it by a Menus value
		// depends on menuNames following that enum's order. For example, Menus.PauseMenu must land
		// on Pause and Menus.GenericPopup on PopupGeneric, even though the names differ.
		GameObject[] goMenus = new GameObject[menuNames.Length];
		for (int i = 0; i < menuNames.Length; i++)
		{
			goMenus[i] = goMenuGroup.transform.Find(menuNames[i]).gameObject;
		}

		Transform tMainMenu = goMenus[(int)Menus.MainMenu].transform;
		// The special-occasions controller is given both title images so it can choose between
		// them.
		hSpecialOccasionsController.uisNormalTitleImage = sprite(tMainMenu, "Title/Normal", "title_normal");
		hSpecialOccasionsController.uisQuaidDayTitleImage = sprite(tMainMenu, "Title/QuaidDay", "title_quaidday");
		// Play, Shop, Challenges and Tasks all share one handler type, each on the object named
		// after its button.
		foreach (string button in new[] { "Button_Play", "Button_Shop", "Button_Challenges", "Button_Tasks" })
		{
			sprite(tMainMenu, "Buttons/" + button, button).gameObject.AddComponent<MainMenuButtonHandler>();
		}
		// The cheat menu's button, which its own handler hides outside the developers' modes.
		UISprite uisCheatButton = sprite(tMainMenu, "Buttons/Button_CheatMenu", "Button_CheatMenu");
		// The cheat button carries both the ordinary main menu handler and a cheat handler set to
		// EmptyButton.
		uisCheatButton.gameObject.AddComponent<MainMenuButtonHandler>();
		uisCheatButton.gameObject.AddComponent<CheatMenuButtonHandler>().unitType = CheatMenuButtonTypes.EmptyButton;
		foreach (CheatMenuButtonTypes type in new[] { CheatMenuButtonTypes.BackButton, CheatMenuButtonTypes.StandardCurrency, CheatMenuButtonTypes.PremiumCurrency, CheatMenuButtonTypes.MaximumSpeedStart, CheatMenuButtonTypes.NotificationRegisterOneButton, CheatMenuButtonTypes.NotificationRegisterTwoButton, CheatMenuButtonTypes.NotificationPull, CheatMenuButtonTypes.NotificationAction, CheatMenuButtonTypes.EmptyButton })
		{
			// BackButton maps to Button_Back. Every other type uses its enum name, such as
			// Button_StandardCurrency.
			string name = "Button_" + (type == CheatMenuButtonTypes.BackButton ? "Back" : type.ToString());
			Transform tButton = sprite(goMenus[(int)Menus.CheatMenu].transform, "Buttons/" + name, name).transform;
			tButton.gameObject.AddComponent<CheatMenuButtonHandler>().unitType = type;
			label(tButton, "Label");
			// Only the two currency buttons and the maximum speed start button carry an icon.
			if (type == CheatMenuButtonTypes.MaximumSpeedStart || type == CheatMenuButtonTypes.StandardCurrency || type == CheatMenuButtonTypes.PremiumCurrency)
			{
				sprite(tButton, "Icon", "Icon");
			}
		}

		// An always-shown backdrop on each screen, so that NGUI's activation of a screen shows only
		// the panels its script opens.
		foreach (GameObject goMenu in goMenus)
		{
			goMenu.transform.Find("Backdrop");
		}
		// The shop button of the screens that open the shop over themselves; they
		// start before those screens' scripts hide their panels.
		foreach (string path in new[] { "GameOverMenu_1/Button_Shop", "Challenges/ChallengesHome/Button_Shop", "Tasks/TasksHome/Button_Shop" })
		{
			// All three buttons open the shop on its Powerups tab.
			sprite(goMenuGroup.transform, path, "Button_Shop").gameObject.AddComponent<ShopHomeButtonHandler>().menuType = ShopMenus.Powerups;
		}
		// Each screen is built by its own helper after goMenus exists and before MenuScript is
		// added. So MenuScript comes after every screen's own script.
		loadShop(goMenus[(int)Menus.Shop].transform);
		loadTasks(goMenus[(int)Menus.Tasks].transform);
		loadChallenges(goMenus[(int)Menus.ChallengesMenu].transform);
		loadPause(goMenus[(int)Menus.PauseMenu].transform);
		loadGenericPopup(goMenus[(int)Menus.GenericPopup].transform);
		loadMiniMap(goMenus[(int)Menus.MiniMap].transform);

		MenuScript hMenuScript = goMenuGroup.AddComponent<MenuScript>();
		hMenuScript.goMenus = goMenus;
		goMenuGroup.AddComponent<SocialRewardsController>().playerGameObject = goPlayer;
		// leaderboard returns the script it adds, and MenuScript keeps it for the second game-over
		// screen.
		hMenuScript.hGameOverLeaderboard = leaderboard(goMenus[(int)Menus.GameOverMenu_1].transform.Find("Leaderboard").gameObject);

		Transform tRevive = goMenus[(int)Menus.Revive].transform;
		hMenuScript.uilReviveCost = label(tRevive, "Cost");
		// Holds the two buttons at the index of their ReviveMenuEvents value. Revive and Skip must
		// therefore convert to 0 and 1, or the store below goes out of range.
		hMenuScript.tReviveButtons = new Transform[2];
		foreach (ReviveMenuEvents reviveEvent in new[] { ReviveMenuEvents.Revive, ReviveMenuEvents.Skip })
		{
			UISprite uisButton = sprite(tRevive, "Button_" + reviveEvent, "Button_" + reviveEvent);
			uisButton.gameObject.AddComponent<ReviveButtonHandler>();
			hMenuScript.tReviveButtons[(int)reviveEvent] = uisButton.transform;
		}

		// The first game-over screen's labels belong to InGameController, and its only button
		// moves on with Next. The second screen's Play, MainMenu and MiniMap buttons follow.
		Transform tGameOver = goMenus[(int)Menus.GameOverMenu_0].transform;
		hInGameController.uilGameOverScore = label(tGameOver, "Score");
		hInGameController.uilGameOverCurrency = label(tGameOver, "Coins");
		hInGameController.uilGameOverHighScore = label(tGameOver, "HighScore");
		sprite(tGameOver, "Button_Next", "Button_Next").gameObject.AddComponent<GameOverButtonHandler>().eventType = GameOverMenuEvents.Next;
		foreach (GameOverMenuEvents gameOverEvent in new[] { GameOverMenuEvents.Play, GameOverMenuEvents.MainMenu, GameOverMenuEvents.MiniMap })
		{
			sprite(goMenus[(int)Menus.GameOverMenu_1].transform, "Button_" + gameOverEvent, "Button_" + gameOverEvent).gameObject.AddComponent<GameOverButtonHandler>().eventType = gameOverEvent;
		}

		// The message, exit and purchase popups each hand their text label to MenuScript. The exit
		// popup's two buttons differ only by option, and the purchase popup's only by buttonEvent.
		Transform tMessagePopup = goMenus[(int)Menus.Message_Popup].transform;
		hMenuScript.uilMessagePopupText = label(tMessagePopup, "Text");
		sprite(tMessagePopup, "Button_OK", "Button_OK").gameObject.AddComponent<MessagePopupButtonHandler>();

		Transform tExitGamePopup = goMenus[(int)Menus.ExitGame_Popup].transform;
		hMenuScript.uilExitGamePopupText = label(tExitGamePopup, "Text");
		sprite(tExitGamePopup, "Button_Yes", "Button_Yes").gameObject.AddComponent<ExitGamePopupHandler>().option = ExitGameOptions.Yes;
		sprite(tExitGamePopup, "Button_No", "Button_No").gameObject.AddComponent<ExitGamePopupHandler>().option = ExitGameOptions.No;

		Transform tIAPPopup = goMenus[(int)Menus.IAP_Popup].transform;
		hMenuScript.uilIAPPopupText = label(tIAPPopup, "Text");
		sprite(tIAPPopup, "Button_Buy", "Button_Buy").gameObject.AddComponent<IAPPopupButtonHandler>().buttonEvent = IAPPopupButtonHandler.ButtonEvent.Buy;
		sprite(tIAPPopup, "Button_Cancel", "Button_Cancel").gameObject.AddComponent<IAPPopupButtonHandler>().buttonEvent = IAPPopupButtonHandler.ButtonEvent.Cancel;

		// The hen ninja house behind the main menu: its idle clip sharpens the knife every 4 s.
		GameObject goOpeningSet = Engine.Create("OpeningSet");
		Engine.AddAnimationEvent(goOpeningSet.AddComponent<Animator>(), "playKnifeSharpenEffect", 4);
		goOpeningSet.transform.Find("AirConditioner/airconditioner_blades").gameObject.AddComponent<Animation>();
		goOpeningSet.transform.Find("KasaiShop/Kasai_Shop_RadioAnim").gameObject.AddComponent<Animator>();
		OpeningSetController hOpeningSetController = goOpeningSet.AddComponent<OpeningSetController>();
		hOpeningSetController.sharpenKnifeEffect = Engine.Asset("KnifeSharpenEffect");
		// Set on the prefab, so each sharpen effect removes itself 2 s after it appears, through
		// DestroyThisTimed.
		hOpeningSetController.sharpenKnifeEffect.AddComponent<DestroyThisTimed>().destroyTime = 2;
		// MenuScript is handed the opening set's controller.
		hMenuScript.hOpeningSetController = hOpeningSetController;

		GameObject goMenuCharacter = Engine.Create("MainMenuCharacter");
		goMenuCharacter.AddComponent<Animator>();
		goMenuCharacter.AddComponent<BablooMenuAnim>();

		// A dog in the street, whose clip calls for a bark every 3 s.
		GameObject goDog = Engine.Create("Street/Dog");
		Engine.AddAnimationEvent(goDog.AddComponent<Animator>(), "playDogBarkEffect", 3);
		goDog.AddComponent<DogBarkController>();
	}

	// The shop: its home panel's tab buttons and Back, the powerup and utility rows, and the item
	// prefabs its tabs fill their lists with. A screen's script comes before its rows', so that it
	// has hidden their tabs before they start.
	private static void loadShop(Transform tShop)
	{
		// Three list-item prefabs each get their Buy button sprite before their script. The
		// costume and accessory prefabs are also handed to the characters tab below.
		GameObject goIAPItem = Engine.Asset("IAPItem");
		sprite(goIAPItem.transform, "Buttons/Button_Buy", "Button_Buy");
		goIAPItem.AddComponent<ShopIAPScript>();
		GameObject goCostumeItem = Engine.Asset("CostumeItem");
		sprite(goCostumeItem.transform, "Group_1/Button_Buy", "Button_Buy");
		goCostumeItem.AddComponent<ShopCostumeScript>();
		GameObject goAccessoryItem = Engine.Asset("AccessoryItem");
		sprite(goAccessoryItem.transform, "Group_1/Button_Buy", "Button_Buy");
		goAccessoryItem.AddComponent<ShopAccessoryRevScript>();
		// ShopScript goes on the shop screen before any of the tab-button or row scripts below.
		ShopScript hShopScript = tShop.gameObject.AddComponent<ShopScript>();
		hShopScript.iapGUIItem = goIAPItem;
		hShopScript.skinItem = goCostumeItem;
		hShopScript.characterItem = Engine.Asset("CharacterItem");
		hShopScript.characterItem.AddComponent<ShopCharacterScript>();
		hShopScript.accessoryItem = Engine.Asset("AccessoryItemOld");
		hShopScript.accessoryItem.AddComponent<ShopAccessoryScript>();

		foreach (ShopMenus tab in new[] { ShopMenus.Powerups, ShopMenus.Utilities, ShopMenus.IAPs, ShopMenus.Characters })
		{
			// IAPs is spelt IAP in the object and sprite names, so that tab is Tab_IAP. The other
			// tabs use their enum names.
			string name = tab == ShopMenus.IAPs ? "IAP" : tab.ToString();
			sprite(tShop, "ShopHome/Buttons/Tab_" + name, "Tab_" + name).gameObject.AddComponent<ShopHomeButtonHandler>().menuType = tab;
		}
		// Back uses the Home menu type. Both "more" buttons jump to the IAPs tab.
		sprite(tShop, "ShopHome/Buttons/Button_Back", "Button_Back").gameObject.AddComponent<ShopHomeButtonHandler>().menuType = ShopMenus.Home;
		sprite(tShop, "ShopHome/CurrencyGroup/StandardCurrency/Button_MoreCoins", "Button_MoreCoins").gameObject.AddComponent<ShopHomeButtonHandler>().menuType = ShopMenus.IAPs;
		sprite(tShop, "ShopHome/CurrencyGroup/PremiumCurrency/Button_MoreMarbles", "Button_MoreMarbles").gameObject.AddComponent<ShopHomeButtonHandler>().menuType = ShopMenus.IAPs;
		label(tShop, "ShopHome/Text_Title");
		label(tShop, "ShopHome/CurrencyGroup/StandardCurrency/Text_StandardCurrency");
		label(tShop, "ShopHome/CurrencyGroup/PremiumCurrency/Text_PremiumCurrency");
		// One row for each Powerups value below StandardCurrency, stacked 15 apart starting at y
		// 40. Rows 0, 1 and 2 sit at 40, 25 and 10.
		for (int i = 0; i < (int)Powerups.StandardCurrency; i++)
		{
			Transform tItem = sprite(tShop, "PowerupsTab/ItemGroup/PowerupItem_" + i, "PowerupItem").transform;
			tItem.localPosition = new Vector3(0, 40 - 15 * i, 0);
			label(tItem, "Text_Title");
			label(tItem, "Text_Level");
			label(tItem, "Details/Text_Description");
			sprite(tItem, "Details/Button_Upgrade", "Button_Upgrade");
			label(tItem, "Details/Button_Upgrade/Text_Cost");
			tItem.gameObject.AddComponent<ShopPowerupScript>();
		}
		foreach (Utilities utility in new[] { Utilities.Headstart, Utilities.ScoreBooster })
		{
			// The utility rows are named after their enum values, and each row's script is told
			// its utility.
			Transform tItem = sprite(tShop, "UtilitiesTab/ItemGroup/Utility_" + utility, "Utility_" + utility).transform;
			label(tItem, "Text_Owned");
			sprite(tItem, "Button_Buy", "Button_Buy");
			label(tItem, "Button_Buy/Text_Cost");
			tItem.gameObject.AddComponent<ShopUtilityScript>().utility = utility;
		}

		Transform tCharacters = tShop.Find("CharactersTab");
		foreach (string button in new[] { "DescriptionGroup/Buttons/NotOwned", "DescriptionGroup/Buttons/Owned", "DescriptionGroup/Buttons/Equipped", "Buttons/character", "Buttons/costume", "Buttons/Icon_LeftArrow", "Buttons/Icon_RightArrow" })
		{
			// Each button's sprite name is the last part of its path, so
			// DescriptionGroup/Buttons/NotOwned gets NotOwned.
			sprite(tCharacters, button, button.Substring(button.LastIndexOf('/') + 1));
		}
		// The characters tab carries its own SwipeControls, separate from the player's.
		tCharacters.gameObject.AddComponent<SwipeControls>();
		CharactersTabScript hCharactersTabScript = tCharacters.gameObject.AddComponent<CharactersTabScript>();
		hCharactersTabScript.center = tCharacters.Find("Center");
		hCharactersTabScript.charGroup = tCharacters.Find("CharGroup");
		for (int i = 0; i < 3; i++)
		{
			hCharactersTabScript.charGroup.Find("char" + i);
			hCharactersTabScript.center.Find("slot" + i);
		}
		// The tab lists costumes and accessories using the same prefabs ShopScript was given
		// above.
		hCharactersTabScript.CostumeitemPrefab = goCostumeItem.transform;
		hCharactersTabScript.AccessoryItemPrefab = goAccessoryItem.transform;
		// A straight 0-to-1 curve for the tab's tweens.
		hCharactersTabScript.tweenAnimCurve = AnimationCurve.Linear(0, 0, 1, 1);

	}

	// Tasks: its home panel's tabs and Back, the achievement row template and the settings tab.
	private static void loadTasks(Transform tTasks)
	{
		foreach (TasksMenus tab in new[] { TasksMenus.AchievementsTab, TasksMenus.Settings })
		{
			// AchievementsTab is named Achievements in its paths, and the other tab is named
			// Settings.
			string name = tab == TasksMenus.AchievementsTab ? "Achievements" : "Settings";
			sprite(tTasks, "TasksHome/Buttons/Tab_" + name, "Tab_" + name).gameObject.AddComponent<TasksButtonHandler>().menuType = tab;
		}
		sprite(tTasks, "TasksHome/Buttons/Button_Back", "Button_Back").gameObject.AddComponent<TasksButtonHandler>().menuType = TasksMenus.AchievementsTab;
		label(tTasks, "TasksHome/TitleGroup/Text_Title");
		label(tTasks, "TasksHome/CurrencyGroup/StandardCurrency/Text_StandardCurrency");
		label(tTasks, "TasksHome/CurrencyGroup/PremiumCurrency/Text_PremiumCurrency");
		label(tTasks, "SettingsTab/Visual/Text_BuildVersion");
		Transform tSettings = tTasks.Find("SettingsTab");
		// Sound and Music each get a radio button sprite with ON and OFF children, all named after
		// the toggle.
		foreach (string toggle in new[] { "Sound", "Music" })
		{
			sprite(tSettings, toggle + "/RadioButton", toggle + "_RadioButton");
			sprite(tSettings, toggle + "/RadioButton/ON", toggle + "_ON");
			sprite(tSettings, toggle + "/RadioButton/OFF", toggle + "_OFF");
		}
		sprite(tSettings, "Buttons/Button_FacebookConnect/Button_GetCoins", "Button_GetCoins");
		foreach (string button in new[] { "Button_Credits", "Button_PrivacyPolicy", "Button_TermsService", "Button_FacebookLogout", "Button_FacebookConnect" })
		{
			sprite(tSettings, "Buttons/" + button, button);
		}
		sprite(tSettings, "Credits/Button_Back", "Button_Back");
		// The credits list gets a UIScrollView. SettingsTabController is given the heading and
		// name prefabs, each carrying a UILabel.
		tSettings.Find("Credits/Credits").gameObject.AddComponent<UIScrollView>();
		SettingsTabController hSettingsTabController = tSettings.gameObject.AddComponent<SettingsTabController>();
		hSettingsTabController.creditsHeading = Engine.Asset("CreditsHeading");
		hSettingsTabController.creditsHeading.AddComponent<UILabel>();
		hSettingsTabController.creditsName = Engine.Asset("CreditsName");
		hSettingsTabController.creditsName.AddComponent<UILabel>();

		// The achievement row template has title, description and reward labels plus its button
		// handler. TasksScript receives it along with the leaderboard prefab.
		GameObject goAchievement = Engine.Asset("AchievementItem");
		label(goAchievement.transform, "Group_01/Text_Title");
		label(goAchievement.transform, "Group_02/Text_Description");
		label(goAchievement.transform, "Group_01/Button_Reward/Text_Reward");
		goAchievement.AddComponent<AchievementButtonHandler>();
		TasksScript hTasksScript = tTasks.gameObject.AddComponent<TasksScript>();
		hTasksScript.achievementTemplate = goAchievement;
		hTasksScript.leaderboardPrefab = Engine.Asset("Leaderboard");
	}

	// Challenges: its home panel's tabs and Back, the mission rows and the leaderboard.
	private static void loadChallenges(Transform tChallenges)
	{
		// ChallengesScript is added first, ahead of its tab buttons and mission rows.
		tChallenges.gameObject.AddComponent<ChallengesScript>();
		tChallenges.Find("Missions/ProgressMeter/MeterBar");
		foreach (ChallengesMenus tab in new[] { ChallengesMenus.Missions, ChallengesMenus.DailyChallenge, ChallengesMenus.Leaderboard })
		{
			// Tab objects are named after the enum values, such as Tab_DailyChallenge. Back maps
			// to Home.
			sprite(tChallenges, "ChallengesHome/Buttons/Tab_" + tab, "Tab_" + tab).gameObject.AddComponent<ChallengesButtonHandler>().menuType = tab;
		}
		sprite(tChallenges, "ChallengesHome/Buttons/Button_Back", "Button_Back").gameObject.AddComponent<ChallengesButtonHandler>().menuType = ChallengesMenus.Home;
		label(tChallenges, "ChallengesHome/Text_Title");
		label(tChallenges, "Missions/ProgressMeter/Multiplier_Current/Label");
		label(tChallenges, "Missions/ProgressMeter/Multiplier_Next/Label");
		// Three mission rows, Item_0 to Item_2. Each gets a BoxCollider so it can be clicked, and
		// a handler told its mission index.
		for (int i = 0; i < 3; i++)
		{
			Transform tItem = tChallenges.Find("Missions/MissionItems/Item_" + i);
			label(tItem, "Description");
			sprite(tItem, "Icon", "");
			label(tItem, "Button_Skip/SkipCost");
			tItem.gameObject.AddComponent<BoxCollider>();
			tItem.gameObject.AddComponent<MissionsButtonHandler>().missionIndex = i;
		}
		// The leaderboard script added here is not kept by anything in this file.
		leaderboard(tChallenges.Find("Leaderboard").gameObject);
	}

	// Pause: its buttons, the missions and leaderboard tabs, the score, level and daily challenge.
	private static void loadPause(Transform tPause)
	{
		// All five buttons share PauseMenuButtonHandler, each on the object named after it.
		foreach (string button in new[] { "Button_Back", "Button_Resume", "Button_MiniMap", "Tab_Achievements", "Tab_Leaderboard" })
		{
			sprite(tPause, "Home/Buttons/" + button, button).gameObject.AddComponent<PauseMenuButtonHandler>();
		}
		label(tPause, "Home/Visual/Score/text");
		label(tPause, "Home/Visual/Level/text");
		label(tPause, "Home/DailyChallenge/Text_Time");
		// The pause screen's three mission rows only get their texts and icons.
		// MissionsAddonScript goes on the tab that holds them.
		for (int i = 0; i < 3; i++)
		{
			label(tPause, "MissionsTab/Container/MissionItems/Item_" + i + "/Description");
			sprite(tPause, "MissionsTab/Container/MissionItems/Item_" + i + "/Icon", "");
		}
		tPause.Find("MissionsTab").gameObject.AddComponent<MissionsAddonScript>();
		leaderboard(tPause.Find("LeaderboardTab/LeaderboardParent").gameObject);
		// PauseMenuScript is added last on the pause screen, after its buttons, tabs and
		// leaderboard.
		tPause.gameObject.AddComponent<PauseMenuScript>();
	}

	// The generic popup: its title, text, three buttons and the characters that front it.
	private static void loadGenericPopup(Transform tPopup)
	{
		label(tPopup, "Text/title");
		label(tPopup, "Text/body");
		for (int i = 1; i <= 3; i++)
		{
			// button1 to button3 map to ButtonEvent values 0 to 2.
			sprite(tPopup, "Buttons/button" + i, "button" + i).gameObject.AddComponent<PopupButtonHandler>().buttonEvent = (PopupButtonHandler.ButtonEvent)(i - 1);
			label(tPopup, "Buttons/button" + i + "/Label");
		}
		// PopupMenu is added after its buttons and labels.
		tPopup.gameObject.AddComponent<PopupMenu>();
	}

	// The map: a tile per grid cell of the route, the player's marker, the two exploration bars and Back.
	private static void loadMiniMap(Transform tMiniMap)
	{
		tMiniMap.Find("Map/TilesParent/LocationMarker");
		// The OneTime and AllTime bars are built alike. Each is a UIPanel clipper holding a bar
		// sprite 100 wide, plus a percentage label named after the bar.
		foreach (string bar in new[] { "OneTime", "AllTime" })
		{
			tMiniMap.Find("ProgressBar" + bar + "/ProgressBar/Clipper").gameObject.AddComponent<UIPanel>();
			tMiniMap.Find("ProgressBar" + bar + "/ProgressBar/Clipper/bar").gameObject.AddComponent<UISprite>().width = 100;
			label(tMiniMap, "ProgressBar" + bar + "/ProgressBarForeground/ProgressText/Completion_Percentage_" + bar + "_Text");
		}
		sprite(tMiniMap, "Button_Back", "Button_Back").gameObject.AddComponent<MiniMapButtonHandler>();
		// The map script receives the tile and tile-background prefabs, each with a UISprite.
		MiniMapGUIScript hMiniMapGUIScript = tMiniMap.gameObject.AddComponent<MiniMapGUIScript>();
		hMiniMapGUIScript.goMapTile = Engine.Asset("MapTile");
		hMiniMapGUIScript.goMapTile.AddComponent<UISprite>();
		hMiniMapGUIScript.goMapTileBG = Engine.Asset("MapTileBG");
		hMiniMapGUIScript.goMapTileBG.AddComponent<UISprite>();
	}

	// A leaderboard with its rows' prefab: a name and a score.
	private static LeaderboardScript leaderboard(GameObject go)
	{
		// Called for three screens. Each call fetches the row prefab and gives it its name and
		// score labels before the script is added.
		GameObject goRow = Engine.Asset("LeaderboardRow");
		label(goRow.transform, "Label_Name");
		label(goRow.transform, "Label_Score");
		LeaderboardScript hLeaderboardScript = go.AddComponent<LeaderboardScript>();
		hLeaderboardScript.leaderboardItemPrefab = goRow;
		foreach (string button in new[] { "Button_GooglePlay", "Button_FacebookConnect", "Button_FacebookPost" })
		{
			// Maps each button name to a LeaderboardButtons value: Button_GooglePlay to
			// GooglePlay, Button_FacebookConnect to FacebookLogin, and the rest to FacebookPost.
			sprite(go.transform, "Buttons/" + button, button).gameObject.AddComponent<LeaderboardButtonHandler>().leaderboardButton = button == "Button_GooglePlay" ? LeaderboardButtonHandler.LeaderboardButtons.GooglePlay : button == "Button_FacebookConnect" ? LeaderboardButtonHandler.LeaderboardButtons.FacebookLogin : LeaderboardButtonHandler.LeaderboardButtons.FacebookPost;
		}
		// The coin button inside the connect button gets only a sprite, with no handler.
		sprite(go.transform, "Buttons/Button_FacebookConnect/Button_GetCoins", "Button_GetCoins");
		return hLeaderboardScript;
	}

	/// <summary>
	/// Turns a heading into a unit vector on the ground. North is +z, South is -z, East is +x, and
	/// any other value is -x.
	/// </summary>
	private static Vector3 forwardOf(Directions direction)
	{
		return direction == Directions.North ? new Vector3(0, 0, 1) : direction == Directions.South ? new Vector3(0, 0, -1) : direction == Directions.East ? new Vector3(1, 0, 0) : new Vector3(-1, 0, 0);
	}

	// A tile of the route, where the grid puts it, with its nodes from the entry side through the
	// middle to the exit. The two tiles south of (3,6) are the ShahiFort landmark, with a
	// boundary where the route enters and leaves it.
	private static GameObject tile(int row, int column, Directions entry, Directions exit)
	{
		GameObject goTile = Engine.Asset("Tile" + row + "-" + column);
		// Places the tile by its grid cell. At 106 per cell, Tile3-6 lands at (212, 0, 106).
		goTile.transform.position = new Vector3((column - 4) * tileSize, 0, (4 - row) * tileSize);
		PatchProperties hPatchProperties = goTile.AddComponent<PatchProperties>();
		Vector3 entryForward = forwardOf(entry), exitForward = forwardOf(exit);
		// A tile with a single heading is straight. Otherwise the sign of entry.z * exit.x -
		// entry.x * exit.z picks the turn. Entering North (0,0,1) and leaving East (1,0,0) gives
		// 1*1 - 0*0 = 1, so Right. Entering East and leaving North gives 0 - 1*1 = -1, so Left.
		hPatchProperties.patchType = entry == exit ? PatchTypes.Straight : (entryForward.z * exitForward.x - entryForward.x * exitForward.z > 0 ? PatchTypes.Right : PatchTypes.Left);
		// Start sits half a tile behind the centre, against the entry heading. End sits half a
		// tile ahead, along the exit heading. Entering North puts Start at (0, 0, -53).
		goTile.transform.Find("Nodes/Start").localPosition = entryForward * -tileSize / 2;
		goTile.transform.Find("Nodes/Mid");
		goTile.transform.Find("Nodes/End").localPosition = exitForward * tileSize / 2;
		goTile.transform.Find("Obstacles");
		goTile.transform.Find("Elements");
		goTile.transform.Find("Props");
		// Only (4,6) and (5,6) pass this test, and the route runs straight south through both.
		if (column == 6 && (row == 4 || row == 5))
		{
			hPatchProperties.landmarkAssociation = Landmarks.ShahiFort;
			GameObject goBoundary = goTile.transform.Find("LandmarkBoundary").gameObject;
			// The boundary sits at the entry edge of (4,6) and at the exit edge of (5,6). Entering
			// South puts (4,6)'s Start at (0, 0, 53), its northern edge. Leaving South puts
			// (5,6)'s End at (0, 0, -53).
			goBoundary.transform.localPosition = goTile.transform.Find(row == 4 ? "Nodes/Start" : "Nodes/End").localPosition;
			// High enough to meet the player carried up by ChickenAway.
			box(goBoundary, new Vector3(20, 40, 1), false);
			LandmarksCollisionHandler hLandmarksCollisionHandler = goBoundary.AddComponent<LandmarksCollisionHandler>();
			hLandmarksCollisionHandler.landmarkOneSide = Landmarks.NoLandmark;
			hLandmarksCollisionHandler.landmarkOtherSide = Landmarks.ShahiFort;
		}
		return goTile;
	}

	// An obstacle one lane wide, a trigger the player runs into.
	private static GameObject obstacle(string name, ObstacleType type)
	{
		GameObject goObstacle = Engine.Asset(name);
		ObstacleProperties hObstacleProperties = goObstacle.AddComponent<ObstacleProperties>();
		hObstacleProperties.obstacleType = type;
		// Every obstacle gets spoolSize 8.
		hObstacleProperties.spoolSize = 8;
		BoxCollider hBox = box(goObstacle, new Vector3(2.5f, 2, 1), true);
		// The 2-high trigger is raised by 1, so it spans from the ground at local y 0 up to y 2.
		hBox.center = new Vector3(0, 1, 0);
		return goObstacle;
	}

	/// <summary>
	/// A moving obstacle is an ordinary StrafeOnly obstacle marked as moving. It also gets
	/// animations on its moving group and its rider, and a MovingObstacleController.
	/// </summary>
	private static GameObject movingObstacle(string name)
	{
		GameObject goObstacle = obstacle(name, ObstacleType.StrafeOnly);
		goObstacle.GetComponent<ObstacleProperties>().isMovingObstacle = true;
		goObstacle.transform.Find("MovingGroup").gameObject.AddComponent<Animation>();
		goObstacle.transform.Find("MovingGroup/CharacterGroup/Character").gameObject.AddComponent<Animation>();
		goObstacle.AddComponent<MovingObstacleController>();
		return goObstacle;
	}

	private static GameObject prop(string name, PropType type)
	{
		GameObject goProp = Engine.Asset(name);
		PropProperties hPropProperties = goProp.AddComponent<PropProperties>();
		hPropProperties.type = type;
		// Every prop gets spoolSize 24. Ad billboards also get an AdElement, and every prop that
		// is not Static gets an animated Visual child and a PropElement.
		hPropProperties.spoolSize = 24;
		if (type == PropType.AdBillboards)
		{
			// The planes of the ads' atlas: the server's records pick one by its index.
			AdElement hAdElement = goProp.AddComponent<AdElement>();
			hAdElement.billboardAds = new GameObject[2];
			// Two ad planes, AdPlane0 and AdPlane1, with sprites Ad_0 and Ad_1.
			for (int i = 0; i < 2; i++)
			{
				hAdElement.billboardAds[i] = Engine.Asset("AdPlane" + i);
				hAdElement.billboardAds[i].AddComponent<UISprite>().spriteName = "Ad_" + i;
			}
		}
		if (type != PropType.Static)
		{
			goProp.transform.Find("Visual").gameObject.AddComponent<Animation>();
			goProp.AddComponent<PropElement>();
		}
		return goProp;
	}

	/// <summary>
	/// The pickup prefab is the asset named after its Powerups value, such as Magnetism, with a
	/// 1.5-unit cube trigger.
	/// </summary>
	private static GameObject collectable(Powerups type)
	{
		GameObject goCollectable = Engine.Asset(type.ToString());
		goCollectable.AddComponent<PowerupElement>().type = type;
		box(goCollectable, new Vector3(1.5f, 1.5f, 1.5f), true);
		return goCollectable;
	}

	/// <summary>
	/// Adds a BoxCollider of the given size to go, as a trigger or as a solid. It returns the
	/// collider so the caller can move its center.
	/// </summary>
	private static BoxCollider box(GameObject go, Vector3 size, bool isTrigger)
	{
		BoxCollider hBox = go.AddComponent<BoxCollider>();
		hBox.size = size;
		hBox.isTrigger = isTrigger;
		return hBox;
	}

	/// <summary>
	/// Adds a UISprite to the existing child at path under parent, sets its sprite name, and
	/// returns it.
	/// </summary>
	private static UISprite sprite(Transform parent, string path, string spriteName)
	{
		UISprite uisSprite = parent.Find(path).gameObject.AddComponent<UISprite>();
		uisSprite.spriteName = spriteName;
		return uisSprite;
	}

	/// <summary>
	/// Adds a UILabel to the child at path under parent and returns it, for callers that keep the
	/// label in a script field.
	/// </summary>
	private static UILabel label(Transform parent, string path)
	{
		return parent.Find(path).gameObject.AddComponent<UILabel>();
	}
}
