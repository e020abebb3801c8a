/*
 * Checks the notification queue end to end: each test starts a Session at the main menu, registers
 * notifications with NotificationController, drives the UI through scripted Run commands (click,
 * wait, show), then checks the current menu or the popup text. Notifications appear in
 * PopupGeneric, where button2 runs the second callback and a lone callback sits on button1.
 * Registered notifications and push-server registrations survive game.Restart, so the tests
 * compare counts across a restart.
 */
using System.Linq;
using Xunit;

public class NotificationTests
{
	[Fact]
	public void ANotificationForTheMainMenuPopsUpOverItAndItsButtonsDoWhatTheyName()
	{
		Session game = Session.AtMainMenu(0);
		NotificationController.registerNotification(Menus.MainMenu, "Shop!", "New costumes", NotificationCharacters.Sheeda, 1, "shop", CallBackFunction.close, CallBackFunction.ShowShopPowerupsTab);
		NotificationController.registerNotification(Menus.ChallengesMenu, "Missions", "Try them", NotificationCharacters.Sheeda, 1, "missions", CallBackFunction.StartRun);
		// Going to TasksHome and back re-enters MainMenu, which brings up the notification
		// registered for it while the ChallengesMenu one stays queued.
		string popup = game.Run("click MainMenu/Buttons/Button_Tasks", "click TasksHome/Buttons/Button_Back", "show PopupGeneric");
		Assert.Equal(Menus.GenericPopup, Session.Menu().getCurrentMenu());
		Assert.Contains("Text/title: \"Shop!\"", popup);
		Assert.Contains("button2/Label: \"Go!\"", popup);
		// button2 runs the second callback, ShowShopPowerupsTab, so the shop opens on its Powerups
		// tab.
		game.Run("click PopupGeneric/Buttons/button2");
		Assert.Equal(Menus.Shop, Session.Menu().getCurrentMenu());
		Assert.Equal(ShopMenus.Powerups, Session.Find<ShopScript>("GUIGroup/MenuGroup/Shop").getCurrentMenu());

		// After the restart and a 10.5 second wait, only the ChallengesMenu notification is left,
		// because the shop one was already shown.
		game.Restart();
		game.Run("wait 10.5");
		Assert.Equal(1, NotificationController.getRegistereNotificationsCount());
		// Its only callback, StartRun, is on button1; one second later the player must not be
		// paused, which shows a run started.
		game.Run("click MainMenu/Buttons/Button_Challenges", "click PopupGeneric/Buttons/button1", "wait 1");
		Assert.False(Session.Find<InGameController>("Player").isGamePaused());
	}

	[Fact]
	public void ANotificationWithNoActionHasOneButtonThatCloses()
	{
		Session game = Session.AtMainMenu();
		// With no callbacks, the popup still has button1, and it returns to MainMenu.
		NotificationController.registerNotification(Menus.MainMenu, "Hello", "", NotificationCharacters.Sheeda, 1, "hello");
		Assert.Contains("Text/title: \"Hello\"", game.Run("click MainMenu/Buttons/Button_Tasks", "click TasksHome/Buttons/Button_Back", "show PopupGeneric"));
		game.Run("click PopupGeneric/Buttons/button1");
		Assert.Equal(Menus.MainMenu, Session.Menu().getCurrentMenu());
	}

	[Fact]
	public void TheLeaderboardActionAfterAGameOverOpensTheWholeChallengesScreen()
	{
		Session game = Session.AtMainMenu(0);
		// Plays a run to game over and skips the revive, so the leaderboard action is tried from
		// the second game-over screen.
		game.Run("click MainMenu/Buttons/Button_Play", "wait 14", "click Revive/Button_Skip", "click GameOverMenu_0/Button_Next");
		NotificationController.registerNotification(Menus.MainMenu, "Friends", "", NotificationCharacters.Friend, 1, "friends", CallBackFunction.close, CallBackFunction.ShowLeaderboard);
		// The leaderboard action opens the whole Challenges screen with a "Leaderboard" title, and
		// Back from there leads to MainMenu.
		string challenges = game.Run("click GameOverMenu_1/Button_MainMenu", "click PopupGeneric/Buttons/button2", "show Challenges/ChallengesHome/Text_Title");
		Assert.Contains("\"Leaderboard\"", challenges);
		game.Run("click ChallengesHome/Buttons/Button_Back");
		Assert.Equal(Menus.MainMenu, Session.Menu().getCurrentMenu());
	}

	[Fact]
	public void TheFacebookLoginAndShareActionsWorkBeforeAnyGameOver()
	{
		Session game = Session.AtMainMenu();
		NotificationController.registerNotification(Menus.MainMenu, "Connect", "", NotificationCharacters.Sheeda, 1, "connect", CallBackFunction.close, CallBackFunction.LoginToFacebook);
		game.Run("click MainMenu/Buttons/Button_Tasks", "click TasksHome/Buttons/Button_Back", "click PopupGeneric/Buttons/button2");
		Assert.True(Prime31.FacebookCombo.isSessionValid());
		// The balance is checked right after the login action has run.
		Assert.Equal(5000, Session.Find<GameController>("Player").getUserStandardCurrency());
		NotificationController.registerNotification(Menus.MainMenu, "Share", "", NotificationCharacters.Sheeda, 1, "share", CallBackFunction.close, CallBackFunction.PostScoreToFacebook);
		Assert.Contains("Facebook: shared", game.Run("click MainMenu/Buttons/Button_Tasks", "click TasksHome/Buttons/Button_Back", "click PopupGeneric/Buttons/button2"));
	}

	[Fact]
	public void TheFirstStartRegistersForPushOnceWithThePushServer()
	{
		// The server's registration list outlives a single session, so the test compares against
		// the count taken before start.
		int before = Servers.Server.registrations.Count;
		Session game = Session.AtMainMenu();
		Assert.Equal(before + 1, Servers.Server.registrations.Count);
		Assert.Contains("uid=device-", Servers.Server.registrations.Last());
		// A restart followed by a wait must not register the device again.
		game.Restart();
		game.Run("wait 10.5");
		Assert.Equal(before + 1, Servers.Server.registrations.Count);
	}

	[Fact]
	public void PullsTakeTheLowestPriorityNumberOfTheMenuAndATagReplacesItsDuplicate()
	{
		Session game = Session.AtMainMenu();
		NotificationController.registerNotification(Menus.MainMenu, "Later", "", NotificationCharacters.Sheeda, 5, "a", CallBackFunction.close);
		NotificationController.registerNotification(Menus.MainMenu, "First", "", NotificationCharacters.Sheeda, 2, "b", CallBackFunction.close);
		// Tag "a" is reused, so "Replaced" at priority 1 takes the place of "Later"; with the Shop
		// entry this leaves 3.
		NotificationController.registerNotification(Menus.MainMenu, "Replaced", "", NotificationCharacters.Sheeda, 1, "a", CallBackFunction.close);
		NotificationController.registerNotification(Menus.Shop, "Elsewhere", "", NotificationCharacters.Sheeda, 0, "c", CallBackFunction.close);
		Assert.Equal(3, NotificationController.getRegistereNotificationsCount());
		// A pull for MainMenu takes the lowest priority number, so "Replaced" (1) comes before
		// "First" (2) and the Shop entry is skipped.
		Assert.True(NotificationController.pullNotification(Menus.MainMenu));
		Assert.Contains("title: \"Replaced\"", game.Run("show PopupGeneric/Text"));
		// Closing this popup lets the next pull show "First".
		game.Run("click PopupGeneric/Buttons/button1");
		Assert.True(NotificationController.pullNotification(Menus.MainMenu));
		Assert.Contains("title: \"First\"", game.Run("show PopupGeneric/Text"));
	}
}
