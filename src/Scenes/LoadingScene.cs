using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// The Loading scene, as code since no scene file can be written: the loading screen that LoadGame and
/// SplashScreenCharacterScript find, the opening comic, and LoadGame's inspector fields.
/// </summary>
public static class LoadingScene
{
	private const int cardCount = 4;

	public static void Load()
	{
		GameObject goController = Engine.Create("LoadGameController");
		Transform tSplash = goController.transform.Find("LoadingSplashScreen");
		tSplash.Find("Text_Tip").gameObject.AddComponent<UILabel>();
		tSplash.Find("ProgressBar/Clipper").gameObject.AddComponent<UIPanel>();
		tSplash.Find("ProgressBar/Clipper/bar").gameObject.AddComponent<UISprite>().width = 300;
		tSplash.Find("Cards/PoetryImage").gameObject.AddComponent<UISprite>();
		for (int i = 1; i <= cardCount; i++)
		{
			tSplash.Find("Cards/CardsVisual/Card" + i).gameObject.AddComponent<UISprite>().spriteName = "Card" + i;
		}

		// The walk goes from x = -500 to 500; LoadGame sits on the character's grandparent.
		Transform tCharacter = tSplash.Find("Character");
		tCharacter.localPosition = new Vector3(-500, -200, 0);
		tCharacter.gameObject.AddComponent<SplashScreenCharacterScript>();
		tCharacter.Find("Visual").gameObject.AddComponent<Animation>();

		GameObject goComic = goController.transform.Find("Comic").gameObject;
		goComic.transform.Find("BG").gameObject.AddComponent<UISprite>().spriteName = "ComicBG";
		goComic.transform.Find("ComicGroup").gameObject.AddComponent<UIScrollView>();
		goComic.transform.Find("Buttons/Button_Play").gameObject.AddComponent<UISprite>().spriteName = "Button_Play";

		// One strip tile of the comic; its picture is missing art.
		GameObject goComicPanel = Engine.Asset("ComicPanel");
		goComicPanel.transform.Find("ComicTile").gameObject.AddComponent<UITexture>();

		LoadGame hLoadGame = goController.AddComponent<LoadGame>();
		hLoadGame.comicPanelPrefab = goComicPanel;
		hLoadGame.movingCharacter = tCharacter;
		hLoadGame.movingCharacterBGScreen = tSplash.Find("CharacterBG").gameObject.AddComponent<UISprite>();
		hLoadGame.movingCharacterBGScreen.transform.Find("ixsaVikLogo").gameObject.AddComponent<UISprite>();
		hLoadGame.tLoadingBar = tSplash.Find("ProgressBar/BG");
		hLoadGame.tLoadingBarForeground = tSplash.Find("ProgressBar/Clipper");
	}
}
