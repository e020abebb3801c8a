/*
 * Runs a Facebook friends leaderboard on a Unity menu and turns score changes between fetches into
 * in-game notifications. Init caches sibling controllers and child buttons. ShowLeaderboard then
 * either shows the login button or requests scores, depending on session state. Scores arrive in
 * receiveFBLeaderboardData, which parses the JSON and rebuilds prefab rows. It then compares the
 * fresh scores with the above/below groups saved on the previous fetch and saves new groups.
 * Login, wall-post and high-score submission results come back through event callbacks, and Init
 * must run before the display and callback methods because they use the references it sets.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using SimpleJSON;

/// <summary>
/// Expects scene objects at "GUIGroup/MenuGroup", "GUIGroup/HUDGroup" and "Player", and children
/// named "LeaderboardItems" and "Buttons/Button_FacebookConnect" under this object.
/// </summary>
public class LeaderboardScript : MonoBehaviour 
{
	#region INSPECTOR_VARIABLES
	/// <summary>
	/// Because it is static, every instance shares this value; it is passed as the leaderboard id
	/// when the Google Play button is pressed while signed in.
	/// </summary>
	[HideInInspector]
	public static string leaderboardIDScores = "YOUR_LEADERBOARD_ID";
	public GameObject leaderboardItemPrefab;
	/// <summary>
	/// Local Y of the first leaderboard row; each later row is placed 11 units lower.
	/// </summary>
	public float leaderboardItemsStartYOffset;
	
	[Header("Debugging Vars")]
	#endregion

	#region PRIVATE_VARIABLES
	private Transform tLeaderboardItemsParent;
	/// <summary>
	/// Rows created for the current display; ClearLeaderboard destroys them and empties the list.
	/// </summary>
	private List<GameObject> leaderboardItems;
	private GameObject facebookLoginButton;
	private GameObject facebookRewardLabel;
	private GameObject facebookPostButton;
	/// <summary>
	/// Set to empty in Init and replaced by receiveFBUserMe; saveScoresLocallyForFutureComparisons
	/// leaves out any score entry whose name equals it.
	/// </summary>
	private string usersOwnName;

	// reference cache
	// search for ref_n on your keyboard to quickly scan through cached references
	private SocialRewardsController hSocialRewardsController; //  ref_1
	private MenuScript hMenuScript; //  ref_2
	private HUDController hHUDController; //  ref_3
	/// <summary>
	/// Supplies the stored high score that both comparison methods split scores against.
	/// </summary>
	private GameController hGameController; //  ref_3
	#endregion

	/// <summary>
	/// Subscribing here and removing in OnDisable keeps the static events from calling into this
	/// component while it is disabled.
	/// </summary>
	void OnEnable()
	{
		InGameController.FBHighScoreSubmissionResultEvent += receiveFBNewHighscoreSubmissionResult;
		FacebookManager.shareDialogSucceededEvent += receiveFBWallPostSuccess;
		FacebookManager.shareDialogFailedEvent += receiveFBWallPostFailure;
	}

	void OnDisable()
	{
		InGameController.FBHighScoreSubmissionResultEvent -= receiveFBNewHighscoreSubmissionResult;
		FacebookManager.shareDialogSucceededEvent -= receiveFBWallPostSuccess;
		FacebookManager.shareDialogFailedEvent -= receiveFBWallPostFailure;
	}

	//=============================CUSTOM METHODS BELOW=================================
	#region CUSTOM_METHODS
	public void Init()
	{
		// cache references ref_1
		hSocialRewardsController = GameObject.Find ("GUIGroup/MenuGroup").GetComponent <SocialRewardsController>();
		// Both controllers sit on the same object; if a path is not found, GameObject.Find returns
		// null and the GetComponent call throws.
		hMenuScript = GameObject.Find ("GUIGroup/MenuGroup").GetComponent <MenuScript>();
		hHUDController = GameObject.Find ("GUIGroup/HUDGroup").GetComponent <HUDController>();
		hGameController = GameObject.Find ("Player").GetComponent <GameController> ();

		// init variable
		usersOwnName = string.Empty;

		// Transform.Find resolves the path relative to this object, so these children must be
		// direct descendants by these names.
		tLeaderboardItemsParent = this.transform.Find ("LeaderboardItems");
		leaderboardItems = new List<GameObject> ();

		// store reference to the facebook login game object
		// accessing game object from game controller is not possible as the game object is disabled before the game controller is able to access it at start time.
		facebookLoginButton = this.transform.Find ("Buttons/Button_FacebookConnect").gameObject;
		// Kept hidden until ShowLeaderboard or a session response decides which state to show.
		facebookLoginButton.SetActive (false);
		// The reward label is a child of the login button, so it can only be seen while that
		// button is active.
		facebookRewardLabel = facebookLoginButton.transform.Find ("Button_GetCoins").gameObject;
		facebookRewardLabel.SetActive (false);

		// give facebook post button value to variable if present in current Menu
		if (this.transform.Find ("Buttons/Button_FacebookPost") != null)
		{
			// The post button is optional; null marks it absent, and every later use checks for
			// null first.
			facebookPostButton = this.transform.Find ("Buttons/Button_FacebookPost").gameObject;
			facebookPostButton.SetActive (false);
		}
		else
		{
			facebookPostButton = null;
		}
	}

	/// <summary>
	/// Callback for checkSessionValidityOnServer; only an invalid result acts, switching the UI
	/// back to the logged-out state, while a valid result leaves what ShowLeaderboard already set.
	/// </summary>
	public void facebookSessionValidityResponse(bool returnedStatus)
	{
		if (!returnedStatus)
		{
			if (facebookPostButton != null)
			{
				facebookPostButton.SetActive (false);
			}
			facebookLoginButton.SetActive (true);
			// activates the get coins buttong only if user has not been rewarded in the past
			// else hides it
			facebookRewardLabel.SetActive (!hSocialRewardsController.isFacebookLoginRewarded ());
		}
	}

	public void ShowLeaderboard()
	{
		// The local session check decides immediately; the server check runs asynchronously, so
		// the logged-in UI and the score request go ahead and are reverted by
		// facebookSessionValidityResponse if the server rejects the session.
		if (FacebookCombo.isSessionValid())
		{
			Facebook.instance.checkSessionValidityOnServer(facebookSessionValidityResponse);

			if (facebookPostButton != null)
			{
				facebookPostButton.SetActive (true);
			}
			// deactivate facebook connect/login buttons if user has already been logged into the facebook.
			facebookLoginButton.SetActive (false);

			// I/my Friends Leaderboard specific 
			Facebook.instance.getScores("YOUR_FACEBOOK_APP_ID", receiveFBLeaderboardData);
		}
		else
		{
			if (facebookPostButton != null)
			{
				facebookPostButton.SetActive (false);
			}
			facebookLoginButton.SetActive (true);
			// activates the get coins buttong only if user has not been rewarded in the past
			// else hides it
			facebookRewardLabel.SetActive (!hSocialRewardsController.isFacebookLoginRewarded ());
		}
	}

	/// <summary>
	/// Unity's Destroy removes objects at the end of the frame, but the list is cleared now so new
	/// rows can be added to it straight away.
	/// </summary>
	public void ClearLeaderboard()
	{
		for (int l = 0; l < leaderboardItems.Count; l++)
		{
			Destroy(leaderboardItems[l]);
		}
		leaderboardItems.Clear();
	}

	/// <summary>
	/// Logs into facebook.
	/// Please Note: From the method used for login, one also gets permission for demographic info etc (For details, see Prime31 User Manual for details)
	/// </summary>
	public void LogInToFacebook()
	{
		// unity editor does not allow log in into fb
		if (Application.isEditor)
		{
			// Returns before subscribing, so no login handlers are left attached in the editor.
			Debug.Log("DEBUG: Facebook Login Called inside Unity Editor.");
			return;
		}

		// Note: android only want permission to pull user_friends scores
		string[] readPermisionArray = new string[] {"user_friends", "user_games_activity"};
		// Handlers are added per attempt and removed in receiveFBLoginResult on either outcome, so
		// repeated attempts do not stack subscriptions.
		FacebookManager.sessionOpenedEvent += onFacebookLoginSuccessful;
		FacebookManager.loginFailedEvent += onFacebookLoginFailed;
		FacebookCombo.loginWithReadPermissions(readPermisionArray);
		// hide facebook login button so as to prevent multiple login attempts from a user.
		// re-activated if login has failed
		ProdDebug.Log ("[ Leaderboard ] Facebook not logged in. Log in called now.", LogMode.Prod);
		// Hidden to stop repeated taps while the request is pending; the failure branch of
		// receiveFBLoginResult shows it again.
		facebookLoginButton.SetActive (false);
	}

	private void PostToFacebookScoreAtGameOver()
	{
		string storeLink = "https://play.google.com/store/apps/details?id=com.ixsavik.runsheedarun&hl=en";
		
		// The HUD score is rounded to the nearest integer, e.g. 1234.6 becomes 1235 in the share
		// text.
		int currentRunScore = Mathf.RoundToInt (hHUDController.getCurrentRunAccumulatedScore ());
		
		// Keys read by the share dialog; the result arrives through receiveFBWallPostSuccess or
		// receiveFBWallPostFailure.
		var shareDict = new Dictionary<string,object>
			{
				{ "contentURL", storeLink },
				{ "title", "Run Sheeda Run" },
				{ "imageURL","http://runsheedarun.ixsavik.com/Images/corporate/logo.png" },
				{ "description","Just scored "+currentRunScore+" on Run Sheeda Run.\nThe World's Most Pakistani Game!" },
			};

		FacebookCombo.showFacebookShareDialog(shareDict);
	}

	/// <summary>
	/// Unlike the score post, this share uses no state from this component, so it works even before
	/// Init.
	/// </summary>
	public void PostToFacebookDailyChallengeCompleted()
	{
		string storeLink = "https://play.google.com/store/apps/details?id=com.ixsavik.runsheedarun&hl=en";

		var shareDict = new Dictionary<string,object>
		{
			{ "contentURL", storeLink },
			{ "title", "Run Sheeda Run" },
			{ "imageURL","http://runsheedarun.ixsavik.com/Images/corporate/logo.png" },
			{ "description","Just completed my Daily Challenge for the day, in Run Sheeda Run.\nThe World's Most Pakistani Game!" },
		};
		
		FacebookCombo.showFacebookShareDialog(shareDict);
	}

	//======================================= FACEBOOK CALLBACK FUNCTIONS
	private void onFacebookLoginSuccessful()
	{
		receiveFBLoginResult(true, string.Empty);
	}
	
	private void onFacebookLoginFailed(P31Error givenError)
	{
		receiveFBLoginResult(false, givenError.ToString ());
	}
	
	/// <summary>
	/// Both handlers are removed first, whichever event fired, so the next LogInToFacebook call
	/// starts with a single subscription.
	/// </summary>
	private void receiveFBLoginResult(bool loginRequestStatus, string errorString)
	{
		FacebookManager.sessionOpenedEvent -= onFacebookLoginSuccessful;
		FacebookManager.loginFailedEvent -= onFacebookLoginFailed;
		
		if (loginRequestStatus)
		{
			// get username
			Facebook.instance.getMe(receiveFBUserMe);

			// get scoreboard
			// I/my Friends Leaderboard specific 
			Facebook.instance.getScores("YOUR_FACEBOOK_APP_ID", receiveFBLeaderboardData);

			// login set so one time facebook reward for signing in -- BEGIN
			if(hSocialRewardsController.rewardFacebookLogin())
			{
			}

			// meta: social--login
			AnalyticsController.LogEvent (AnalyticsEvents.FacebookConnected.ToString ());
		}
		else
		{
			// Restores the login button hidden in LogInToFacebook and shows the reward label only
			// if the reward has not yet been given.
			ProdDebug.Log ("[ Leaderboard ] Facebook Login Failed", LogMode.Prod);
			hMenuScript.showMessagePopup ("Facebook Login Failed");
            facebookLoginButton.SetActive(true);
            facebookRewardLabel.SetActive(!hSocialRewardsController.isFacebookLoginRewarded());
		}
	}
	
	private void receiveFBUserMe(string givenError, FacebookMeResult givenMeObject)
	{
		// On an error or a missing result, usersOwnName keeps its previous value.
		if (givenError != null || givenMeObject == null)
		{
			ProdDebug.Log("[ Leaderboard ] receiveFBUserMe: Failure: " + givenError, LogMode.Prod);
			return;
		}
		
		usersOwnName = givenMeObject.username;
	}

	/// <summary>
	/// Raised by InGameController; on success it re-fetches scores so the rows and the comparisons
	/// include the new score, and queues a banner on the first game-over menu with close and
	/// show-leaderboard actions.
	/// </summary>
	public void receiveFBNewHighscoreSubmissionResult(bool submissionStatus)
	{
		if (submissionStatus)
		{
			// get scoreboard
			Facebook.instance.getScores("YOUR_FACEBOOK_APP_ID", receiveFBLeaderboardData);

				Menus[] listOfMenusForNotificationBanner = new Menus[1] {Menus.GameOverMenu_1};
				NotificationController.registerNotification (listOfMenusForNotificationBanner, "High Score!", "Wow, a new high score! The Qasai has no chance!", NotificationCharacters.Sheeda, 2,
				                                             "Notification^"+NotificationIDTag.NewHighScore.ToString(), true, new CallBackFunction[]{
				                                             CallBackFunction.close,
				                                             CallBackFunction.ShowLeaderboard
				                                             }
				                                            );
		}
		else
		{
			ProdDebug.Log("Facebook new highscore submission failure. ", LogMode.Prod);
		}
	}
	
	/// <summary>
	/// Receives data for your personal score/leaderboard.
	/// </summary>
	/// <param name="givenError">Error: if not null, then an error occurred</param>
	/// <param name="givenResult">Result: is an untyped object from which you can use the result.ToString() which you then can pass to a JSONObject or any JSON serializer</param>
	private void receiveFBLeaderboardData(string givenError, object givenResult)
	{
		// Either an error or an empty result skips all parsing, leaving the current rows and the
		// saved groups as they were.
		if (givenError != null || givenResult == null)
		{
			ProdDebug.Log("[ Leaderboard ] receiveFBLeaderboardData: Failure: " + givenError, LogMode.Prod);
			return;
		}

		// PARSE ALL VALUES INTO a usable list
		JSONNode leaderboardJSON = JSON.Parse (givenResult.ToString());

		// Expects a "data" array whose items hold "user" with "id" and "name", and a "score".
		int scoresCount = leaderboardJSON["data"].Count;
		
		string[] playerIDArray = new string[scoresCount];
		string[] playerNameArray = new string[scoresCount];
		int[] playerScoreArray = new int[scoresCount];
		List<LeaderboardScoreItem> leaderboardScoreItemsList = new List<LeaderboardScoreItem> ();
		
		for (int i = 0; i < scoresCount; i++)
		{
			playerIDArray[i] = (string)leaderboardJSON["data"][i]["user"]["id"];
			playerNameArray[i] = (string)leaderboardJSON["data"][i]["user"]["name"];
			
			// int.Parse requires the score text to be a plain integer; anything else throws
			// FormatException before the rows are rebuilt.
			playerScoreArray[i] = int.Parse( (string)leaderboardJSON["data"][i]["score"]);
			leaderboardScoreItemsList.Add(new LeaderboardScoreItem(playerNameArray[i], playerScoreArray[i] ));
		}

		// order leaderboard items by score
		var orderedList = leaderboardScoreItemsList.OrderBy(element => element.score);

		// refresh the leaderboard score items list
		if (leaderboardItems.Count > 0)
		{
			// Old rows are removed so the display shows only this response.
			ClearLeaderboard ();
		}
		
		// RENDER LEADERBOARD
		float yPos = this.leaderboardItemsStartYOffset;
		// Example: with a start offset of 40, rows sit at Y 40, 29, 18 and so on.
		float yOffsetPerItem = 11;
		// Rows follow the order of leaderboardScoreItemsList, which is the order of the JSON
		// array.
		for (int item = 0 ; item < leaderboardScoreItemsList.Count ; item++)
		{
			GameObject leaderboardItemInstance = Instantiate (this.leaderboardItemPrefab);
			// After parenting, local position, rotation and scale are reset so the row sits at the
			// computed Y whatever the prefab's own transform values are.
			leaderboardItemInstance.transform.parent = this.tLeaderboardItemsParent;
			leaderboardItemInstance.transform.localPosition = new Vector3(0, yPos, 0);
			leaderboardItemInstance.transform.localRotation = Quaternion.identity;
			leaderboardItemInstance.transform.localScale = new Vector3(1, 1, 1);
			yPos -= yOffsetPerItem;

			// The prefab must have children "Label_Name" and "Label_Score" carrying UILabel
			// components.
			leaderboardItemInstance.transform.Find ("Label_Name").GetComponent <UILabel> ().text = leaderboardScoreItemsList[item].playerName;
			leaderboardItemInstance.transform.Find ("Label_Score").GetComponent <UILabel> ().text = leaderboardScoreItemsList[item].score.ToString ();

			leaderboardItems.Add (leaderboardItemInstance);
		}

		// The comparison must run before the save, because it reads the groups stored by the
		// previous fetch, which the save then overwrites.
		checkForUserOrFriendBeatingOthersHighscore (leaderboardScoreItemsList.ToArray ());
		saveScoresLocallyForFutureComparisons (leaderboardScoreItemsList.ToArray ());
	}
	
	private void receiveFBWallPostSuccess( string postID )
	{
		receiveFBWallPostResult(true, postID, null);
	}
	
	private void receiveFBWallPostFailure(P31Error givenError)
	{
		receiveFBWallPostResult(false, null, givenError);
	}
	
	/// <summary>
	/// Only a successful post logs an analytics event; a failure does nothing here.
	/// </summary>
	private void receiveFBWallPostResult(bool wallPostStatus, string postID, P31Error givenError)
	{
		if (wallPostStatus)
		{
			// meta: social--Score Post
			AnalyticsController.LogEvent (AnalyticsEvents.FacebookPostSuccessful.ToString ());
		}
		else
		{
		}
	}

	/// <summary>
	/// Handlers the leaderboard buttons. Called from LeaderboardButtonHandler.
	/// </summary>
	/// <param name="givenButton">Given button.</param>
	public void handlerLeaderboardButtons(LeaderboardButtonHandler.LeaderboardButtons givenButton)
	{
		// Maps each button from LeaderboardButtonHandler to its action; unmatched values do
		// nothing.
		if (givenButton == LeaderboardButtonHandler.LeaderboardButtons.FacebookLogin)
		{
			LogInToFacebook ();
		}
		else if (givenButton == LeaderboardButtonHandler.LeaderboardButtons.FacebookPost)
		{
			PostToFacebookScoreAtGameOver ();
		}
		else if (givenButton == LeaderboardButtonHandler.LeaderboardButtons.GooglePlay)
		{
			// The first press only starts sign-in; a later press, once signed in, opens the Google
			// Play leaderboard.
			if(!SwitchGPGSGameCenter.isSignedIn ())
			{
				SwitchGPGSGameCenter.signIn (false);
			}
			else
			{
				SwitchGPGSGameCenter.showLeaderboard (leaderboardIDScores);
			}
		}
	}

	private void checkForUserOrFriendBeatingOthersHighscore(LeaderboardScoreItem[] givenScoresArray)
	{
		// Both strings are written by saveScoresLocallyForFutureComparisons on the previous fetch,
		// in the form "~name^score~name^score".
		string storedArrayOfScoresAboveGroup = PlayerPrefs2.getString ("ScoreAboveGroupForComparison");
		string storedArrayOfScoresBelowGroup = PlayerPrefs2.getString ("ScoreBelowGroupForComparison");

		List<LeaderboardScoreItem> leaderboardScoreItemsOfTheAboveGroupList = new List<LeaderboardScoreItem>();
		List<LeaderboardScoreItem> leaderboardScoreItemsOfTheBelowGroupList = new List<LeaderboardScoreItem>();

		// above group
		string[] playerNameScoreAboveGroupStringArray = storedArrayOfScoresAboveGroup.Split ('~');
		// The leading '~' makes the first split element empty, which the length check skips; e.g.
		// "~A^50~B^30" splits into "", "A^50" and "B^30".
		for(int stringIndex = 0 ; stringIndex < playerNameScoreAboveGroupStringArray.Length ; stringIndex ++)
		{
			if(playerNameScoreAboveGroupStringArray[stringIndex].Length > 0)
			{
				string[] tempStringArray = playerNameScoreAboveGroupStringArray[stringIndex].Split ('^');
				leaderboardScoreItemsOfTheAboveGroupList.Add (new LeaderboardScoreItem (tempStringArray[0], int.Parse (tempStringArray[1])));
			}
		}
		
		// below group
		string[] playerNameScoreBelowGroupStringArray = storedArrayOfScoresBelowGroup.Split ('~');
		for(int stringIndex = 0 ; stringIndex < playerNameScoreBelowGroupStringArray.Length ; stringIndex ++)
		{
			if(playerNameScoreBelowGroupStringArray[stringIndex].Length > 0)
			{
				string[] tempStringArray = playerNameScoreBelowGroupStringArray[stringIndex].Split ('^');
				leaderboardScoreItemsOfTheBelowGroupList.Add (new LeaderboardScoreItem (tempStringArray[0], int.Parse(tempStringArray[1])));
			}
		}

		List<LeaderboardScoreItem> userHasBeatenTheseFriendsInTheAboveGroup = new List<LeaderboardScoreItem> ();
		List<LeaderboardScoreItem> friendsHaveBeatenUser = new List<LeaderboardScoreItem> ();

		// Splits the current scores at the stored high score: strictly greater goes to
		// friendsHaveBeatenUser, and equal or lower goes to the other list.
		int usersStoredHighScore = hGameController.getUserHighScore ();
		for (int i = 0 ; i < givenScoresArray.Length ; i++)
		{
			string playerName = givenScoresArray[i].playerName;
			int playerScore = givenScoresArray[i].score;
			
			if (playerScore > usersStoredHighScore)
			{
				friendsHaveBeatenUser.Add (new LeaderboardScoreItem (playerName, playerScore));
			}
			else
			{
				userHasBeatenTheseFriendsInTheAboveGroup.Add (new LeaderboardScoreItem (playerName, playerScore));
			}
		}

		List<LeaderboardScoreItem> trueUsersHaveBeatenTheseFriendsInBelowGroup = new List<LeaderboardScoreItem>();
		List<LeaderboardScoreItem> trueFriendsHaveBeatenUser = new List<LeaderboardScoreItem>();

		// A friend counts as newly ahead only if they were saved in the below group last time and
		// now score above the user; names are matched. E.g. B was 30 under a high score of 40 and
		// now has 55, so B is added.
		for(int scoreItemIndexBelowGroup = 0; scoreItemIndexBelowGroup < leaderboardScoreItemsOfTheBelowGroupList.Count ; scoreItemIndexBelowGroup ++)
		{
			for (int scoreItemIndexTFFfriendsHaveBeatenUser = 0; scoreItemIndexTFFfriendsHaveBeatenUser < friendsHaveBeatenUser.Count ; scoreItemIndexTFFfriendsHaveBeatenUser ++)
			{
				if (leaderboardScoreItemsOfTheBelowGroupList[scoreItemIndexBelowGroup].playerName == friendsHaveBeatenUser[scoreItemIndexTFFfriendsHaveBeatenUser].playerName)
				{
					trueFriendsHaveBeatenUser.Add (new LeaderboardScoreItem (friendsHaveBeatenUser[scoreItemIndexTFFfriendsHaveBeatenUser].playerName,
					                                                                                friendsHaveBeatenUser[scoreItemIndexTFFfriendsHaveBeatenUser].score));
				}
			}
		}
		
		// This pass uses object.Equals on the whole item, unlike the name comparison in the loop
		// above.
		for(int scoreItemIndexAboveGrooup = 0; scoreItemIndexAboveGrooup < leaderboardScoreItemsOfTheAboveGroupList.Count ; scoreItemIndexAboveGrooup ++)
		{
			for (int scoreItemIndexUserHasBeatenTrueListItems = 0; scoreItemIndexUserHasBeatenTrueListItems < userHasBeatenTheseFriendsInTheAboveGroup.Count ; scoreItemIndexUserHasBeatenTrueListItems ++)
			{
				if (object.Equals (leaderboardScoreItemsOfTheAboveGroupList[scoreItemIndexAboveGrooup], userHasBeatenTheseFriendsInTheAboveGroup[scoreItemIndexUserHasBeatenTrueListItems]))
				{
					trueUsersHaveBeatenTheseFriendsInBelowGroup.Add(new LeaderboardScoreItem (userHasBeatenTheseFriendsInTheAboveGroup[scoreItemIndexUserHasBeatenTrueListItems].playerName,
					                                                                                      userHasBeatenTheseFriendsInTheAboveGroup[scoreItemIndexUserHasBeatenTrueListItems].score));
				}
			}
		}

		// Each notification method runs only when its list has entries.
		if (trueFriendsHaveBeatenUser.Count > 0)
		{
			registerNotificationUserHighscoreBeatenByFriend (trueFriendsHaveBeatenUser);
		}

		if (trueUsersHaveBeatenTheseFriendsInBelowGroup.Count > 0)
		{
			registerNotificationUserBeatFriendsHighscore (trueUsersHaveBeatenTheseFriendsInBelowGroup);
		}
	}

	/// <summary>
	/// Registers one notification per friend, shown on three menus, with close and start-run
	/// actions.
	/// </summary>
	private void registerNotificationUserHighscoreBeatenByFriend(List<LeaderboardScoreItem> listOfPlayersThatBeatUser)
	{
		for (int listOfScoreItemIndex = 0 ; listOfScoreItemIndex < listOfPlayersThatBeatUser.Count; listOfScoreItemIndex++)
		{
			Menus[] listOfMenusForNotificationBanner = new Menus[3] {Menus.MainMenu, Menus.GameOverMenu_1, Menus.ChallengesMenu};
			NotificationController.registerNotification (listOfMenusForNotificationBanner, "Beaten by Friend", "Sigh, your friend "+listOfPlayersThatBeatUser[listOfScoreItemIndex].playerName+" beat your highscore. Run now to get back the bragging rights!", NotificationCharacters.SheedasDad, 4,
			                                             "Notification^"+NotificationIDTag.FriendBeatUser.ToString(), false, new CallBackFunction[]{
				CallBackFunction.close,
				CallBackFunction.StartRun
			}
			);
		}
	}

	/// <summary>
	/// Registers one notification per friend, shown on the main and challenges menus, with close
	/// and show-leaderboard actions.
	/// </summary>
	private void registerNotificationUserBeatFriendsHighscore(List<LeaderboardScoreItem> listOfPlayersBeatenByUser)
	{
		for (int listOfScoreItemIndex = 0 ; listOfScoreItemIndex < listOfPlayersBeatenByUser.Count; listOfScoreItemIndex++)
		{
			Menus[] listOfMenusForNotificationBanner = new Menus[2] {Menus.MainMenu, Menus.ChallengesMenu};
			NotificationController.registerNotification (listOfMenusForNotificationBanner, "Shaba Runner!", "You have beaten the highscore made by "+listOfPlayersBeatenByUser[listOfScoreItemIndex].playerName+".", NotificationCharacters.Friend, 3,
			                                             "Notification^"+NotificationIDTag.UserBeatFriend.ToString(), false, new CallBackFunction[]{
				CallBackFunction.close,
				CallBackFunction.ShowLeaderboard
			}
			);
		}
	}

	/// <summary>
	/// Both groups are rebuilt from scratch on every fetch, so the next comparison sees only the
	/// latest split. Each entry is prefixed with '~', and a tie with the high score goes to the
	/// below group. E.g. with a high score of 40 and entries B 55 and C 20, the result is above
	/// "~B^55" and below "~C^20".
	/// </summary>
	private void saveScoresLocallyForFutureComparisons(LeaderboardScoreItem[] givenScoresArray)
	{
		int usersStoredHighScore = hGameController.getUserHighScore ();
		string aboveGroupString = string.Empty;
		string belowGroupString = string.Empty;

		for (int i = 0 ; i < givenScoresArray.Length ; i++)
		{
			// The user's own entry is left out by name, so the saved groups hold only other
			// players.
			if (givenScoresArray[i].playerName == usersOwnName)
			{
				continue;
			}

			if (givenScoresArray[i].score > usersStoredHighScore)
			{
				aboveGroupString = aboveGroupString + "~" + givenScoresArray[i].playerName + "^" + givenScoresArray[i].score;
			}
			else
			{
				belowGroupString = belowGroupString + "~" + givenScoresArray[i].playerName + "^" + givenScoresArray[i].score;
			}
		}

		// These keys are the ones checkForUserOrFriendBeatingOthersHighscore reads on the next
		// fetch.
		PlayerPrefs2.setString ("ScoreAboveGroupForComparison", aboveGroupString);
		PlayerPrefs2.setString ("ScoreBelowGroupForComparison", belowGroupString);
	}
	#endregion
}
