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

	public static void Load()
	{
		GameObject goPlayer = Engine.Create("Player");
		goPlayer.AddComponent<GameController>();
		SpecialOccasionsController hSpecialOccasionsController = goPlayer.AddComponent<SpecialOccasionsController>();

		Engine.Create("SoundManager").AddComponent<SoundController>();
		Engine.Create("Controllers");
		Engine.Create("GUIGroup/HUDGroup");
		Engine.Create("MainCameraGroup/Main Camera").AddComponent<Camera>();
		Engine.Create("MainCameraGroup/Main Camera/Sky");
		Engine.Create("Patches");
		Engine.Create("Obstacles");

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
