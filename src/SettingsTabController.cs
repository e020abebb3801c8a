/*
 * Runs the settings tab. Start finds the sound, music, tutorial, link and Facebook buttons under
 * this object, wires their clicks through UIEventListener, and sets each ON/OFF pair from
 * SoundController or GameController. Each toggle handler flips the stored setting, updates its
 * pair and saves preferences. Facebook login subscribes to the Prime31 session events for one
 * request, and updateFacebookButtons shows exactly one of the login and logout buttons. Credits
 * are built once from the credits data file into a scroll panel, and Update polls Escape to close
 * credits or the message popup.
 */
using UnityEngine;
using Prime31;

public class SettingsTabController : MonoBehaviour {
	
	/// <summary>
	/// Values double as indices into settingButtons, so the array of 5 in Start must match the
	/// member count.
	/// </summary>
	public enum SettingTabButtons {
		Credits = 0,
		PrivacyPolicy,
		TermsOfService,
		FacebookLogout,
		FacebookLogin
	}
	
	/// <summary>
	/// Vertical steps for the credits layout: each heading moves 20 units down, each name 10.
	/// </summary>
	private const float fCreditsHeadingOffset = -20.0f;
	private const float fCreditsNameOffset = -10.0f;
	
	public GameObject creditsHeading;
	public GameObject creditsName;
	
	private GameObject soundButton;
	private UIToggle uitSoundButton;
	private GameObject[] soundRadioButtons;
	
	private GameObject musicButton;
	private UIToggle uitMusicButton;
	private GameObject[] musicRadioButtons;
	
	private GameObject goTutorial;
	private GameObject tutorialButton;
	private UIToggle uitTutorialButton;
	private GameObject[] tutorialRadioButtons;
	
	private GameObject[] settingButtons;
	
	//Credits variables
	private GameObject creditsMenu;
	private GameObject creditsDraggablePanel;
	private GameObject creditsBackButton;
	/// <summary>
	/// Lets handlerCreditsButton create the credit labels only on the first open.
	/// </summary>
	private bool bCreditsInstantiated = false;
	
	/// <summary>
	/// 0 means idle and 2 means a back press is waiting to be handled next frame.
	/// </summary>
	private int iAndroidBackTapState;
	
	private GameObject facebookLoginButton;
	private GameObject facebookLogoutButton;
	private GameObject facebookRewardLabel;
	
	private SoundController hSoundController;
	private GameController hGameController;
	private MissionsController hMissionsController;
	private TasksScript hTasksScript;
	private SocialRewardsController hSocialRewardsController;
	private MenuScript hMenuScript;
	
	// Use this for initialization
	void Start () {
		hSoundController = GameObject.Find("SoundManager").GetComponent<SoundController>();
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		hMissionsController = GameObject.Find("Player").GetComponent<MissionsController>();
		hTasksScript = GameObject.Find("GUIGroup/MenuGroup/Tasks").GetComponent<TasksScript>();
		hSocialRewardsController = GameObject.Find("GUIGroup/MenuGroup").GetComponent<SocialRewardsController>();
		hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
		//Setup the Sound Button Handler
		soundButton = transform.Find("Sound/RadioButton").gameObject;
		UIEventListener.Get(soundButton.gameObject).onClick += handlerSoundButton;
		soundRadioButtons = new GameObject[2];
		soundRadioButtons[0] = soundButton.transform.Find("OFF").gameObject;
		soundRadioButtons[1] = soundButton.transform.Find("ON").gameObject;
		toggleSoundButton(hSoundController.isSoundEnabled());
	
		//Set up the Settings buttons for Music Volume
		musicButton = transform.Find("Music/RadioButton").gameObject;
		UIEventListener.Get(musicButton.gameObject).onClick += handlerMusicButton;
		musicRadioButtons = new GameObject[2];
		musicRadioButtons[0] = musicButton.transform.Find("OFF").gameObject;
		musicRadioButtons[1] = musicButton.transform.Find("ON").gameObject;
		toggleMusicButton(hSoundController.isMusicEnabled());
		
		//Set up Tutorial settings button
		goTutorial = transform.Find("Tutorial").gameObject;
		tutorialButton = transform.Find("Tutorial/RadioButton").gameObject;
		UIEventListener.Get(tutorialButton.gameObject).onClick += handlerTutorialButton;
		tutorialRadioButtons = new GameObject[2];
		tutorialRadioButtons[0] = tutorialButton.transform.Find("OFF").gameObject;
		tutorialRadioButtons[1] = tutorialButton.transform.Find("ON").gameObject;
		// This runs before the tutorial row is hidden below; once the row is inactive,
		// toggleTutorialButton ignores every later call.
		toggleTutorialButton(hGameController.isTutorialEnabled());
		//Hiding the tutorial button
		NGUITools.SetActive(goTutorial, false);
		
		//Set up the Settings buttons for Credits, Privacy Policy, and Terms of Service
		settingButtons = new GameObject[5];
		settingButtons[(int)SettingTabButtons.Credits] = transform.Find("Buttons/Button_Credits").gameObject;
		settingButtons[(int)SettingTabButtons.PrivacyPolicy] = transform.Find("Buttons/Button_PrivacyPolicy").gameObject;
		settingButtons[(int)SettingTabButtons.TermsOfService] = transform.Find("Buttons/Button_TermsService").gameObject;
		settingButtons[(int)SettingTabButtons.FacebookLogout] = transform.Find("Buttons/Button_FacebookLogout").gameObject;
		settingButtons[(int)SettingTabButtons.FacebookLogin] = transform.Find("Buttons/Button_FacebookConnect").gameObject;
		facebookLogoutButton = settingButtons[(int)SettingTabButtons.FacebookLogout];
		facebookLoginButton = settingButtons[(int)SettingTabButtons.FacebookLogin];
		// Child of the login button, shown only while the Facebook login reward has not been
		// granted.
		facebookRewardLabel = facebookLoginButton.transform.Find("Button_GetCoins").gameObject;
		
		UIEventListener.Get(settingButtons[(int)SettingTabButtons.Credits]).onClick += handlerCreditsButton;
		UIEventListener.Get(settingButtons[(int)SettingTabButtons.PrivacyPolicy]).onClick += handlerPrivacyPolicyButton;
		UIEventListener.Get(settingButtons[(int)SettingTabButtons.TermsOfService]).onClick += handlerTermsOfServiceButton;
		UIEventListener.Get(settingButtons[(int)SettingTabButtons.FacebookLogout]).onClick += handlerFacebookLogoutButton;
		UIEventListener.Get(settingButtons[(int)SettingTabButtons.FacebookLogin]).onClick += handlerFacebookLoginButton;
		
		//Setup the Credits button handlers
		creditsMenu = transform.Find("Credits").gameObject;
		creditsBackButton = creditsMenu.transform.Find("Button_Back").gameObject;
		creditsDraggablePanel = creditsMenu.transform.Find("Credits").gameObject;
		bCreditsInstantiated = false;
		// Picks the login or logout button from the current Prime31 session before the tab is
		// first seen.
		updateFacebookButtons();
		UIEventListener.Get(creditsBackButton).onClick += handlerCreditsBackButton;
		NGUITools.SetActive(creditsMenu, false);
	}
	
	/// <summary>
	/// Subscribed in handlerFacebookLoginButton and removed in receiveFBLoginResult.
	/// </summary>
	private void onFacebookLoginSuccessful()
	{
		receiveFBLoginResult(true,string.Empty);
	}
	
	private void onFacebookLoginFailed(P31Error givenError)
	{
		receiveFBLoginResult(false,givenError.ToString());
	}
	
	/// <summary>
	/// Both handlers are removed whatever the outcome, so each login request's pair of
	/// subscriptions is released once a result arrives.
	/// </summary>
	private void receiveFBLoginResult(bool loginRequestStatus,string errorString)
	{
		Prime31.FacebookManager.sessionOpenedEvent -= onFacebookLoginSuccessful;
        Prime31.FacebookManager.loginFailedEvent -= onFacebookLoginFailed;
		if(loginRequestStatus)
		{
			hMenuScript.showMessagePopup("Facebook Login Successful");
			hTasksScript.setTasksScriptEnabled(false);
			
			facebookLogoutButton.SetActive(true);
			
			// The header currency is refreshed only when rewardFacebookLogin returns true.
			if(hSocialRewardsController.rewardFacebookLogin()) {
				hTasksScript.updateCurrencyOnHeader();
			}
			
			AnalyticsController.LogEvent( AnalyticsEvents.FacebookConnected.ToString());
		}
		else
		{
			ProdDebug.Log("[ Settings ] Facebook Login Failed", LogMode.Prod);
			hMenuScript.showMessagePopup("Facebook Login Failed");
			hTasksScript.setTasksScriptEnabled(false);
			// Restores the login button that handlerFacebookLoginButton hid when the request
			// began.
			facebookLoginButton.SetActive(true);
			facebookRewardLabel.SetActive(!hSocialRewardsController.isFacebookLoginRewarded());
		}
	}
	
	/// <summary>
	/// A valid session shows only logout; otherwise login is shown, with its reward label while the
	/// login reward is unclaimed.
	/// </summary>
	public void updateFacebookButtons() {
		if(Prime31.FacebookCombo.isSessionValid())
		{
			facebookLogoutButton.SetActive(true);
			facebookLoginButton.SetActive(false);
		}
		else
		{
			facebookLogoutButton.SetActive(false);
			facebookLoginButton.SetActive(true);
			facebookRewardLabel.SetActive(!hSocialRewardsController.isFacebookLoginRewarded());
		}
	}
	
	public void handlerFacebookLogoutButton(GameObject givenObject)
	{
		// With no valid session this only refreshes the buttons, with no popup.
		if(Prime31.FacebookCombo.isSessionValid())
		{
			Prime31.FacebookCombo.logout();
			
			hMenuScript.showMessagePopup("Facebook Logout Successful");
			hTasksScript.setTasksScriptEnabled(false);
		}
		updateFacebookButtons();
	}
	
	public void handlerFacebookLoginButton(GameObject givenObject)
	{			
		// In the Unity editor it shows a popup and returns before subscribing or calling the
		// plugin.
		if(Application.isEditor)
		{
			hMenuScript.showMessagePopup("Invalid Device.");
			hTasksScript.setTasksScriptEnabled(false);
			return;
		}
								
		string[] readPermissions = new string[] { "user_friends", "user_games_activity" };
		
		// Subscribed before login is requested, so a result raised during the call is still
		// caught.
		Prime31.FacebookManager.sessionOpenedEvent += onFacebookLoginSuccessful;
        Prime31.FacebookManager.loginFailedEvent += onFacebookLoginFailed;
		
		Prime31.FacebookCombo.loginWithReadPermissions(readPermissions);
		
		ProdDebug.Log("[ Settings ] Facebook not logged in. Log in called now", LogMode.Prod);
		
		// Hidden while the request is pending; on failure receiveFBLoginResult shows it again, and
		// on success only logout is shown.
		facebookLoginButton.SetActive(false);
	}
	
	void Update() {
		handlerAndroidBackButton();
	}
	
	private void handlerAndroidBackButton() {
		// The back key is handled over two frames. The key press sets state 2, and the next
		// frame acts on it and resets to 0. In menus other than Tasks and Message_Popup, the press
		// only resets the state.
		if ( Input.GetKeyDown( KeyCode.Escape ) && iAndroidBackTapState == 0) {
			iAndroidBackTapState = 2;
		} else if ( iAndroidBackTapState == 2 ) {
			Menus tMyCurrentMenu = hMenuScript.getCurrentMenu();
			// In the Tasks menu the press closes credits and re-enables the tasks script even when
			// credits are not open.
			if( tMyCurrentMenu == Menus.Tasks)
				handlerCreditsBackButton(creditsBackButton);
			else if( tMyCurrentMenu == Menus.Message_Popup)
				hMenuScript.handlerMessagePopup();
			iAndroidBackTapState = 0;
		}
	}
	
	void handlerPrivacyPolicyButton(GameObject button) {
		Application.OpenURL("http://studio.example/legal/privacy/");
	}

	void handlerTermsOfServiceButton(GameObject button) {
		Application.OpenURL("http://studio.example/legal/tos/");
	}

	/// <summary>
	/// Lines containing '|' become headings and other lines become names. Y positions build
	/// downward from -20: a heading then two names land at -40, -50 and -60.
	/// </summary>
	void handlerCreditsButton(GameObject button) {
		string[] fileData = hGameController.getFileData(DataFiles.Credits);

		float fLastHeadingYPosition = fCreditsHeadingOffset;
		if(!bCreditsInstantiated) {
			for(int i=0; i<fileData.Length; i++) {
				if( fileData[i].Contains("|") ) {
					fLastHeadingYPosition = fLastHeadingYPosition + fCreditsHeadingOffset;
					GameObject newHeading = Instantiate(creditsHeading);
					newHeading.transform.parent = creditsDraggablePanel.transform;
					newHeading.transform.localPosition = new Vector3(0, fLastHeadingYPosition, 0);
					newHeading.transform.localScale = new Vector3(1, 1, 1);

					// Only leading and trailing pipes are trimmed, so "|Art|" becomes "Art", but a
					// pipe inside the text stays.
					newHeading.GetComponent<UILabel>().text = fileData[i].TrimStart(new char[] { '|' }).TrimEnd(new char[] { '|' });
				} else {
					fLastHeadingYPosition = fLastHeadingYPosition + fCreditsNameOffset;
					GameObject newName = Instantiate(creditsName);
					newName.transform.parent = creditsDraggablePanel.transform;
					newName.transform.localPosition = new Vector3(0, fLastHeadingYPosition, 0);
					newName.transform.localScale = new Vector3(1, 1, 1);
					newName.GetComponent<UILabel>().text = fileData[i];
				}
			}
			bCreditsInstantiated = true;
		}
		NGUITools.SetActive(creditsMenu, true);
		hTasksScript.setTasksScriptEnabled(false);
		// Resets the scroll view so each opening starts from its initial position.
		creditsDraggablePanel.GetComponent<UIScrollView>().ResetPosition();
		
		// The ViewCredits mission count goes up on every open, not only on the first.
		hMissionsController.incrementMissionCount(MissionTypes.ViewCredits);
	}

	void handlerCreditsBackButton(GameObject button) {
		// The menu is hidden only when active, but the tasks script is re-enabled either way.
		if(creditsMenu.activeInHierarchy) {
			NGUITools.SetActive(creditsMenu, false);
		}
		hTasksScript.setTasksScriptEnabled(true);
	}
	
	void handlerSoundButton(GameObject button) {
		// The new value is the inverse of the controller's state. It goes to the controller, then
		// to the ON/OFF pair, then is saved.
		bool soundState = !hSoundController.isSoundEnabled();
		hSoundController.setSoundState(soundState);
		toggleSoundButton(soundState);
		PlayerPrefs2.save();
	}

	void handlerMusicButton(GameObject button) {
		bool musicState = !hSoundController.isMusicEnabled();
		hSoundController.setMusicState(musicState);
		toggleMusicButton(musicState);
		PlayerPrefs2.save();
	}
	
	void handlerTutorialButton(GameObject button) {
		bool tutorialState = !hGameController.isTutorialEnabled();
		// toggleTutorialState is started as a coroutine, so the pair update and save run without
		// waiting for it to finish.
		StartCoroutine(hGameController.toggleTutorialState(tutorialState));
		toggleTutorialButton(tutorialState);
		PlayerPrefs2.save();
	}
	
	/// <summary>
	/// Index 0 is the OFF object and 1 the ON object, as set up in Start.
	/// </summary>
	private void toggleMusicButton(bool state) {
		if(state) {
			NGUITools.SetActive(musicRadioButtons[0], false);
			NGUITools.SetActive(musicRadioButtons[1], true);
		} else {
			NGUITools.SetActive(musicRadioButtons[1], false);
			NGUITools.SetActive(musicRadioButtons[0], true);
		}
	}
	
	private void toggleSoundButton(bool state) {
		if(state) {
			NGUITools.SetActive(soundRadioButtons[0], false);
			NGUITools.SetActive(soundRadioButtons[1], true);
		} else {
			NGUITools.SetActive(soundRadioButtons[1], false);
			NGUITools.SetActive(soundRadioButtons[0], true);
		}
	}
	
	public void toggleTutorialButton(bool state) {
		// The null check covers calls before Start, and the inactive check makes this a no-op once
		// Start hides the row.
		if(goTutorial == null || !goTutorial.activeInHierarchy) {
			return;
		}
		if(state) {
			NGUITools.SetActive(tutorialRadioButtons[0], false);
			NGUITools.SetActive(tutorialRadioButtons[1], true);
		} else {
			NGUITools.SetActive(tutorialRadioButtons[0], true);
			NGUITools.SetActive(tutorialRadioButtons[1], false);
		}
	}
	
	/// <summary>
	/// Writes enabled only when the requested state differs from the current one.
	/// </summary>
	public void setScriptEnabled(bool state) {
		if(state != enabled) {
			enabled = state;
		}
	}
}
