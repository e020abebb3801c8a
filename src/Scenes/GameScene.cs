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

	private const float tileSize = 106;

	// The route: a loop run clockwise from the start tile (4,4), heading north. Each tile: row,
	// column, the heading it is entered with and the one it is left with.
	private static readonly int[,] route = { { 4, 4, 0, 0 }, { 3, 4, 0, 0 }, { 2, 4, 0, 2 }, { 2, 5, 2, 2 }, { 2, 6, 2, 1 }, { 3, 6, 1, 1 }, { 4, 6, 1, 1 }, { 5, 6, 1, 1 }, { 6, 6, 1, 3 }, { 6, 5, 3, 3 }, { 6, 4, 3, 0 }, { 5, 4, 0, 0 } };

	public static void Load()
	{
		// The player's scripts go on in the order their Start methods need: PatchController last.
		GameObject goPlayer = Engine.Create("Player");
		goPlayer.transform.position = new Vector3(0, 0, -45);
		goPlayer.AddComponent<Rigidbody>();
		GameController hGameController = goPlayer.AddComponent<GameController>();
		SpecialOccasionsController hSpecialOccasionsController = goPlayer.AddComponent<SpecialOccasionsController>();
		goPlayer.AddComponent<PowerupController>();
		goPlayer.AddComponent<SwipeControls>();
		goPlayer.AddComponent<PlayerController>();
		InGameController hInGameController = goPlayer.AddComponent<InGameController>();
		goPlayer.AddComponent<MiniMapController>();
		goPlayer.AddComponent<LandmarksController>();
		box(goPlayer.transform.Find("CharacterGroup").gameObject, new Vector3(1, 2, 1), false);
		GameObject goLandmarkCollider = goPlayer.transform.Find("CharacterGroup/Colliders/PlayerLandmarkCollider").gameObject;
		box(goLandmarkCollider, new Vector3(0.5f, 0.5f, 0.5f), false);
		goLandmarkCollider.AddComponent<PlayerLandmarkCollider>();
		GameObject goHen = goPlayer.transform.Find("Hen").gameObject;
		goHen.transform.localPosition = new Vector3(0, 0, -8);
		goHen.AddComponent<HenController>().chickenAwayEffect = Engine.Asset("ChickenAwayEffect");

		Engine.Create("SoundManager").AddComponent<SoundController>();
		Engine.Create("MainCameraGroup/Main Camera").AddComponent<Camera>();
		Engine.Create("MainCameraGroup/Main Camera/Sky");
		Engine.Create("Patches");
		Engine.Create("Obstacles");

		GameObject goControllers = Engine.Create("Controllers");
		ElementsGenerator hElementsGenerator = goControllers.AddComponent<ElementsGenerator>();
		hElementsGenerator.obstaclePrefabs = new[] { obstacle("Barrier", ObstacleType.JumpOnly), obstacle("Sign", ObstacleType.SlideOnly), obstacle("Cart", ObstacleType.JumpAndSlide), obstacle("Truck", ObstacleType.StrafeOnly), movingObstacle("FoodCart") };
		hElementsGenerator.propPrefabs = new[] { prop("Tree", PropType.Static), prop("Lamp", PropType.Animated) };
		hElementsGenerator.powerupPrefabs = new[] { collectable(Powerups.Magnetism), collectable(Powerups.MultiplierDoubler), collectable(Powerups.RickshawRider), collectable(Powerups.ChickenAway), collectable(Powerups.Vermicelli) };
		hElementsGenerator.premiumCurrencyPrefab = collectable(Powerups.PremiumCurrency);
		hElementsGenerator.dailyChallengePrefab = collectable(Powerups.DailyChallenge);
		hElementsGenerator.standardCurrencyPrefab = Engine.Asset("Coin");
		hElementsGenerator.standardCurrencyPrefab.AddComponent<CurrencyElement>().spoolSize = 150;
		box(hElementsGenerator.standardCurrencyPrefab, Vector3.one, true);
		goControllers.AddComponent<AdsController>().billboardAdsMaterial = new Material();

		PatchController hPatchController = goPlayer.AddComponent<PatchController>();
		hPatchController.patchTileRow = new PatchGridRow[10];
		for (int i = 0; i < 10; i++)
		{
			hPatchController.patchTileRow[i] = new PatchGridRow { column = new GameObject[10] };
		}
		for (int i = 0; i < route.GetLength(0); i++)
		{
			hPatchController.patchTileRow[route[i, 0]].column[route[i, 1]] = tile(route[i, 0], route[i, 1], (Directions)route[i, 2], (Directions)route[i, 3]);
		}

		GameObject goHUD = Engine.Create("GUIGroup/HUDGroup");
		HUDController hHUDController = goHUD.AddComponent<HUDController>();
		hHUDController.goHUDPanel = goHUD.transform.Find("Panel").gameObject;
		hHUDController.uilScore = label(goHUD.transform, "Panel/Score");
		hHUDController.uilCurrency = label(goHUD.transform, "Panel/Coins");
		sprite(goHUD.transform, "Panel/Button_Pause", "Button_Pause").gameObject.AddComponent<PauseHUDButtonHandler>();

		GameObject goMenuGroup = Engine.Create("GUIGroup/MenuGroup");
		GameObject[] goMenus = new GameObject[menuNames.Length];
		for (int i = 0; i < menuNames.Length; i++)
		{
			goMenus[i] = goMenuGroup.transform.Find(menuNames[i]).gameObject;
		}

		Transform tMainMenu = goMenus[(int)Menus.MainMenu].transform;
		hSpecialOccasionsController.uisNormalTitleImage = sprite(tMainMenu, "Title/Normal", "title_normal");
		hSpecialOccasionsController.uisQuaidDayTitleImage = sprite(tMainMenu, "Title/QuaidDay", "title_quaidday");
		foreach (string button in new[] { "Button_Play", "Button_Challenges", "Button_Tasks" })
		{
			sprite(tMainMenu, "Buttons/" + button, button).gameObject.AddComponent<MainMenuButtonHandler>();
		}

		MenuScript hMenuScript = goMenuGroup.AddComponent<MenuScript>();
		hMenuScript.goMenus = goMenus;

		Transform tRevive = goMenus[(int)Menus.Revive].transform;
		hMenuScript.uilReviveCost = label(tRevive, "Cost");
		hMenuScript.tReviveButtons = new Transform[2];
		foreach (ReviveMenuEvents reviveEvent in new[] { ReviveMenuEvents.Revive, ReviveMenuEvents.Skip })
		{
			UISprite uisButton = sprite(tRevive, "Button_" + reviveEvent, "Button_" + reviveEvent);
			uisButton.gameObject.AddComponent<ReviveButtonHandler>();
			hMenuScript.tReviveButtons[(int)reviveEvent] = uisButton.transform;
		}

		Transform tGameOver = goMenus[(int)Menus.GameOverMenu_0].transform;
		hInGameController.uilGameOverScore = label(tGameOver, "Score");
		hInGameController.uilGameOverCurrency = label(tGameOver, "Coins");
		hInGameController.uilGameOverHighScore = label(tGameOver, "HighScore");
		sprite(tGameOver, "Button_Next", "Button_Next").gameObject.AddComponent<GameOverButtonHandler>().eventType = GameOverMenuEvents.Next;
		foreach (GameOverMenuEvents gameOverEvent in new[] { GameOverMenuEvents.Play, GameOverMenuEvents.MainMenu })
		{
			sprite(goMenus[(int)Menus.GameOverMenu_1].transform, "Button_" + gameOverEvent, "Button_" + gameOverEvent).gameObject.AddComponent<GameOverButtonHandler>().eventType = gameOverEvent;
		}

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
		hOpeningSetController.sharpenKnifeEffect.AddComponent<DestroyThisTimed>().destroyTime = 2;
		hMenuScript.hOpeningSetController = hOpeningSetController;

		GameObject goMenuCharacter = Engine.Create("MainMenuCharacter");
		goMenuCharacter.AddComponent<Animator>();
		goMenuCharacter.AddComponent<BablooMenuAnim>();

		// A dog in the street, whose clip calls for a bark every 3 s.
		GameObject goDog = Engine.Create("Street/Dog");
		Engine.AddAnimationEvent(goDog.AddComponent<Animator>(), "playDogBarkEffect", 3);
		goDog.AddComponent<DogBarkController>();
	}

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
		goTile.transform.position = new Vector3((column - 4) * tileSize, 0, (4 - row) * tileSize);
		PatchProperties hPatchProperties = goTile.AddComponent<PatchProperties>();
		Vector3 entryForward = forwardOf(entry), exitForward = forwardOf(exit);
		hPatchProperties.patchType = entry == exit ? PatchTypes.Straight : (entryForward.z * exitForward.x - entryForward.x * exitForward.z > 0 ? PatchTypes.Right : PatchTypes.Left);
		goTile.transform.Find("Nodes/Start").localPosition = entryForward * -tileSize / 2;
		goTile.transform.Find("Nodes/Mid");
		goTile.transform.Find("Nodes/End").localPosition = exitForward * tileSize / 2;
		goTile.transform.Find("Obstacles");
		goTile.transform.Find("Elements");
		goTile.transform.Find("Props");
		if (column == 6 && (row == 4 || row == 5))
		{
			hPatchProperties.landmarkAssociation = Landmarks.ShahiFort;
			GameObject goBoundary = goTile.transform.Find("LandmarkBoundary").gameObject;
			goBoundary.transform.localPosition = goTile.transform.Find(row == 4 ? "Nodes/Start" : "Nodes/End").localPosition;
			box(goBoundary, new Vector3(20, 10, 1), false);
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
		hObstacleProperties.spoolSize = 8;
		BoxCollider hBox = box(goObstacle, new Vector3(2.5f, 2, 1), true);
		hBox.center = new Vector3(0, 1, 0);
		return goObstacle;
	}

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
		hPropProperties.spoolSize = 24;
		if (type != PropType.Static)
		{
			goProp.transform.Find("Visual").gameObject.AddComponent<Animation>();
			goProp.AddComponent<PropElement>();
		}
		return goProp;
	}

	private static GameObject collectable(Powerups type)
	{
		GameObject goCollectable = Engine.Asset(type.ToString());
		goCollectable.AddComponent<PowerupElement>().type = type;
		box(goCollectable, new Vector3(1.5f, 1.5f, 1.5f), true);
		return goCollectable;
	}

	private static BoxCollider box(GameObject go, Vector3 size, bool isTrigger)
	{
		BoxCollider hBox = go.AddComponent<BoxCollider>();
		hBox.size = size;
		hBox.isTrigger = isTrigger;
		return hBox;
	}

	private static UISprite sprite(Transform parent, string path, string spriteName)
	{
		UISprite uisSprite = parent.Find(path).gameObject.AddComponent<UISprite>();
		uisSprite.spriteName = spriteName;
		return uisSprite;
	}

	private static UILabel label(Transform parent, string path)
	{
		return parent.Find(path).gameObject.AddComponent<UILabel>();
	}
}
