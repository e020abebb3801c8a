/*
 * Drives the loading splash screen and a one-time opening comic, then loads the Game scene
 * additively. Start wires the UI references, hides the comic, shifts the loading bar out of view,
 * and picks a random tip, poetry sprite and card. StartLoadingComicOrGame brings the bar back and,
 * depending on the saved DisplayComic flag, either shows the comic or goes straight to launchGame.
 * Update reveals the Play button once the comic has scrolled far enough and lets Escape scroll or
 * launch. launchGame loads the scene while tips rotate and the bar tracks progress, then unloads
 * the comic textures and removes the loader.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoadGame : MonoBehaviour 
{
	private const int comicTileCount = 5;
	private const int iFirstPoetryImageNumber = 1;
	/// <summary>
	/// Inclusive top of the poetry sprite numbers, since sprites are named by number alone.
	/// </summary>
	private int iLastPoetryImageNumber = 14;
		
	public GameObject comicPanelPrefab;

	public Transform movingCharacter;
	public UISprite movingCharacterBGScreen;
	
	public Transform tLoadingBar;
	public Transform tLoadingBarForeground;
	
	private UILabel uilLoadingTip;
	private GameObject goComicPanel;
	private GameObject goComicsBG;
	private Transform tComicTilesGroup;
	private GameObject goPlayButton;
	
	//Preload the image we're need to load or keep constant
	Texture2D[] comicTileTextures;
	private string[] loadingScreenTips;
	
	private GameObject loadGameController;
	private GameObject loadingScreen;
	
	private AsyncOperation async = null; // When assigned, load is in progress.
	
	private UIPanel progressBarPanel;
	private Vector2 progressBarInitPos;
	private float progressBarEndpoint;
	private UISprite progressBar;
	private UISprite uisPoetrySprite;
	private int currentPoetryImageNumber;

	private bool isSpecialOccasionEidActive = false;
	
	/// <summary>
	/// Set once loading has started so that a later Escape press cannot launch a second load.
	/// </summary>
	bool isLoadTriggered = false;
	
	void Start() 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		loadGameController = GameObject.Find("LoadGameController");

		System.DateTime eidReleaseStartDate = new System.DateTime(2015, 7, 13);
		System.DateTime eidReleaseEndDate = new System.DateTime(2015, 7, 31);
		// True only while today's date lies within the fixed window, inclusive at both ends.
		isSpecialOccasionEidActive = ( System.DateTime.Today >= eidReleaseStartDate) && ( System.DateTime.Today <= eidReleaseEndDate);
		
		// The loading bar pieces are pushed 1500 units up to hide them. StartLoadingComicOrGame
		// moves them back down by the same amount, so that call belongs after Start and only once.
		tLoadingBar.position = new Vector3(tLoadingBar.position.x, tLoadingBar.position.y + 1500, tLoadingBar.position.z);
		tLoadingBarForeground.position = new Vector3(tLoadingBarForeground.position.x, tLoadingBarForeground.position.y + 1500, tLoadingBarForeground.position.z);
		
		comicTileTextures = new Texture2D[comicTileCount];

		goComicPanel = loadGameController.transform.Find("Comic").gameObject;
		goComicsBG = goComicPanel.transform.Find("BG").gameObject;
		tComicTilesGroup = loadGameController.transform.Find("Comic/ComicGroup");
		goPlayButton = goComicPanel.transform.Find("Buttons/Button_Play").gameObject;
		UIEventListener.Get(goPlayButton).onClick += handlePlayButton;
		
		NGUITools.SetActive(goComicPanel, false);
		NGUITools.SetActive(goComicsBG, false);
		NGUITools.SetActive(goPlayButton, false);
		
		loadingScreen = GameObject.Find("LoadGameController/LoadingSplashScreen");
		progressBarPanel = GameObject.Find("LoadGameController/LoadingSplashScreen/ProgressBar/Clipper").GetComponent<UIPanel>();
		progressBar = GameObject.Find("LoadGameController/LoadingSplashScreen/ProgressBar/Clipper/bar").GetComponent<UISprite>();
		
		TextAsset tipsFile =  (TextAsset)Resources.Load("LoadingTips-eng");
		loadingScreenTips = tipsFile.text.Split('\n');
		uilLoadingTip = GameObject.Find("LoadGameController/LoadingSplashScreen/Text_Tip").GetComponent<UILabel>();
		// Each line of the text asset is one tip. The integer Random.Range excludes its upper
		// bound, so it can draw any line index.
		uilLoadingTip.text = loadingScreenTips[UnityEngine.Random.Range(0,loadingScreenTips.Length)];

		// Starting offset of the clip panel; updateProgressBar slides it by progressBarEndpoint
		// times the load progress.
		progressBarInitPos = progressBarPanel.clipOffset;
		progressBarPanel.clipOffset = progressBarInitPos;
		progressBarEndpoint = progressBar.localSize.x - 4.36f;

		uisPoetrySprite = GameObject.Find("LoadingSplashScreen/Cards/PoetryImage").GetComponent<UISprite>();

		// The integer Random.Range excludes its top, so Range(1, 15) yields 1 through 14, matching
		// the last sprite number.
		currentPoetryImageNumber = UnityEngine.Random.Range(iFirstPoetryImageNumber, iFirstPoetryImageNumber + (iLastPoetryImageNumber));
		uisPoetrySprite.spriteName = "" + currentPoetryImageNumber;

		movingCharacter.GetComponent<SplashScreenCharacterScript>().StartMoving();

		//Code for selecting the individual card under the poetry	
		Transform cardsParent = this.transform.Find("LoadingSplashScreen/Cards/PoetryImage");
		int cardsLoaded = this.transform.Find("LoadingSplashScreen/Cards/CardsVisual").childCount;
		GameObject[] allCards = new GameObject[cardsLoaded];
		
		for(int i=0;i<cardsLoaded;i++)
		{
			allCards[i]=this.transform.Find("LoadingSplashScreen/Cards/CardsVisual").GetChild(i).gameObject;
			allCards[i].SetActive(false);
		}
	
		//Determined the card and activating it
		int activeCardIndex = UnityEngine.Random.Range(0,cardsLoaded);
		allCards[activeCardIndex].SetActive(true);
	}
	
	public void StartLoadingComicOrGame()
	{
		// Moves the splash character off-screen and hides its background before the bar returns.
		movingCharacter.position = new Vector3(1000, -1000, 0);
		movingCharacterBGScreen.transform.Find("ixsaVikLogo").GetComponent<UISprite>().enabled = false;
		movingCharacterBGScreen.enabled = false;

		tLoadingBar.position = new Vector3(tLoadingBar.position.x, tLoadingBar.position.y - 1500, tLoadingBar.position.z);
		tLoadingBarForeground.position = new Vector3(tLoadingBarForeground.position.x, tLoadingBarForeground.position.y - 1500, tLoadingBarForeground.position.z);

		// The comic shows until its Play button has cleared DisplayComic.
		if (!PlayerPrefs2.hasKey("DisplayComic") || PlayerPrefs2.getBool("DisplayComic"))
		{
			displayComic();
		}
		else
		{
			StartCoroutine("launchGame");
		}
	}
	void Update() 
	{

		if(Input.GetKeyUp(KeyCode.Escape) && isLoadTriggered == false)
		{
			// At the end of the comic strip, Escape acts like Play; before that it advances the
			// scroll view. The Play button appears at -750, slightly before Escape can launch at
			// -760.
			if(tComicTilesGroup.localPosition.x <= -760)
			{
				
				isLoadTriggered = true;
				handlePlayButton(null);
			}
			else if (tComicTilesGroup.localPosition.x > -760)
			{
				
				tComicTilesGroup.gameObject.GetComponent<UIScrollView>().Scroll(0.85f);
			}
			
		}
		
		if(tComicTilesGroup.localPosition.x <= -750)
		{
			
			if (!goPlayButton.activeInHierarchy) 
			{
				NGUITools.SetActive(goPlayButton, true);
			}
		}
		else if (tComicTilesGroup.localPosition.x > -750)
		{
			
			if (goPlayButton.activeInHierarchy) 
			{
				NGUITools.SetActive(goPlayButton, false);
			}
		}
		// Runs every frame, but moves the bar only once launchGame has set async.
		updateProgressBar();
	}
	
	private void displayComic()
	{
		NGUITools.SetActive(goComicPanel, true);
		NGUITools.SetActive(goComicsBG, true);

		// Tiles are spaced 175 apart starting at x 40, giving 40, 215, 390, 565 and 740. Each is
		// textured from OpeningComic/0 through OpeningComic/4.
		float panelOffset = 40;
		for (int i = 0; i < comicTileCount; i ++)
		{
			GameObject goComicTile = Instantiate(comicPanelPrefab);
			goComicTile.transform.parent = tComicTilesGroup;
			goComicTile.transform.localPosition = new Vector3(panelOffset, 0, 0);
			goComicTile.transform.localScale = new Vector3(1, 1, 1);
			
			panelOffset += 175;
			
			UITexture uiTextureComicTile = goComicTile.transform.Find("ComicTile").GetComponent<UITexture>();
			comicTileTextures[i] = (Texture2D)Resources.Load("OpeningComic/"+i);
			uiTextureComicTile.mainTexture = comicTileTextures[i];
		}
	}

	private void handlePlayButton(GameObject button)
	{
		NGUITools.SetActive(goComicPanel, false);
		NGUITools.SetActive(goPlayButton, false);
		NGUITools.SetActive(goComicsBG, false);
		// Saving false here makes later runs skip the comic and go straight to launchGame.
		PlayerPrefs2.setBool("DisplayComic", false);
		PlayerPrefs2.save();
		
		isLoadTriggered = true;
		StartCoroutine("launchGame");
	}

	IEnumerator launchGame()
	{
		//Starts loading the scene display asynchroniously. Would return an async object, the value of which is between 0 and 1.
		async = Application.LoadLevelAdditiveAsync ("Game");

		//start the loading screen hints and tips
		StartCoroutine("changeTip");
		
		
		// Wait till the load is finished
		yield return async;
		
		// Tips stop rotating once the load completes.
		StopCoroutine("changeTip");

		//temporary fix to remove existing graphical issues
		for (int loadedTileCount=0; loadedTileCount < comicTileCount; loadedTileCount++) 
		{
			// Only a comic that was shown has textures to unload.
			if(comicTileTextures[loadedTileCount] != null)
			{
				Resources.UnloadAsset(comicTileTextures[loadedTileCount]);
			}
		}

		// The splash is hidden and the controller object destroyed only after the additive load
		// finishes, so until then the loaded scene sits alongside them.
		loadingScreen.SetActive(false);
		Destroy(loadGameController);
	}
	

	//Important routine running for a continually changing tip.
	IEnumerator changeTip() 
	{
		while (true)
		{
			yield return new WaitForSeconds(3f);
			
			//remaining progress bar changes are made in the Update Function
			uilLoadingTip.text = loadingScreenTips[UnityEngine.Random.Range(0, loadingScreenTips.Length)];
		}
	}

	IEnumerator switchPoetryImage() 
	{
		while (true)
		{
			yield return new WaitForSeconds(4f); // change this time for changing the poetry
			
			// Steps upward every 4 seconds and wraps from 14 back to 1.
			currentPoetryImageNumber ++;
			if ( currentPoetryImageNumber > iLastPoetryImageNumber)
			{
				currentPoetryImageNumber = iFirstPoetryImageNumber;
			}

			uisPoetrySprite.spriteName = "" + currentPoetryImageNumber;
		}
	}
	
	private void updateProgressBar()
	{
		if( async != null )//No invalid object. and progress
		{
			// Progress runs from 0 to 1, so the offset moves from the start by up to the bar width
			// less 4.36; at progress 0.5 it is halfway.
			progressBarPanel.clipOffset = new Vector2(progressBarInitPos.x + (progressBarEndpoint * async.progress), progressBarInitPos.y);
		}
	}
}
