/*
 * Covers logging in from settings, the leaderboard, and score posting after a run. The checks read
 * balances, printed popups, and the score tables kept by the Facebook and PlayGameServices
 * classes.
 */
using Prime31;
using Xunit;

public class SocialTests
{
	static GameController Game()
	{
		return Session.Find<GameController>("Player");
	}

	[Fact]
	public void ALoginFromSettingsPaysTheDataFilesRewardOnceAndLogoutShowsConnectAgain()
	{
		Session game = Session.AtMainMenu();
		// The login reward is 5,000 coins. Logging out and connecting again leaves the balance at
		// 5,000, so the reward is paid once.
		string login = game.Run("click MainMenu/Buttons/Button_Tasks", "click TasksHome/Buttons/Tab_Settings", "click Buttons/Button_FacebookConnect", "show Message_Popup");
		Assert.Contains("\"5,000 Coins Rewarded!\"", login);
		Assert.Equal(5000, Game().getUserStandardCurrency());
		Assert.Contains("[Button_FacebookLogout]", game.Run("click Message_Popup/Button_OK", "show SettingsTab/Buttons"));

		string logout = game.Run("click Buttons/Button_FacebookLogout", "click Message_Popup/Button_OK", "show SettingsTab/Buttons");
		Assert.Contains("[Button_FacebookConnect]", logout);
		Assert.DoesNotContain("Button_GetCoins", logout);
		game.Run("click Buttons/Button_FacebookConnect");
		Assert.Equal(5000, Game().getUserStandardCurrency());
	}

	[Fact]
	public void TheLeaderboardOffersLoginThenListsTheScoresAndBeatingAFriendIsAnnounced()
	{
		// Pattern 0 makes every tile use the Easy layout, so the run that follows is predictable.
		Session game = Session.AtMainMenu(0);
		string leaderboard = game.Run("click MainMenu/Buttons/Button_Challenges", "click ChallengesHome/Buttons/Tab_Leaderboard", "wait 0.1", "show Challenges/Leaderboard");
		Assert.Contains("[Button_FacebookConnect]", leaderboard);
		string rows = game.Run("click Leaderboard/Buttons/Button_FacebookConnect", "click Message_Popup/Button_OK", "show Challenges/Leaderboard/LeaderboardItems");
		// The friends of the stand-in's friends.txt, highest first.
		Assert.Matches("\"Bilal\"[^$]*\"9000\"[^$]*\"Nida\"[^$]*\"Asad\"[^$]*\"100\"", rows);

		// Escape leaves the challenges screen. A 14-second run must beat 100, the lowest listed
		// score. The first game-over Next then posts the new high score and shows a High Score
		// popup.
		game.Run("key Escape", "click MainMenu/Buttons/Button_Play", "wait 14", "click Revive/Button_Skip");
		Assert.True(Game().getUserHighScore() > 100);
		string gameOver = game.Run("click GameOverMenu_0/Button_Next", "show PopupGeneric/Text");
		Assert.Contains("Facebook: score " + Game().getUserHighScore() + " posted", gameOver);
		Assert.Contains("title: \"High Score!\"", gameOver);
		Assert.Equal(Game().getUserHighScore(), Facebook.instance.scores["Player"]);
		// Going back to the main menu brings up a generic popup with its own title.
		game.Run("click PopupGeneric/Buttons/button1", "click GameOverMenu_1/Button_MainMenu");
		Assert.Contains("title: \"Shaba Runner!\"", game.Run("show PopupGeneric/Text"));
	}

	[Fact]
	public void ARunReachesGooglePlayAndPostsAndTheGooglePlayButtonSignsInThenShows()
	{
		// Pattern 1 is Medium. Logging in directly before play means a three-second run posts its
		// score to both services.
		Session game = Session.AtMainMenu(1);
		FacebookCombo.loginWithReadPermissions(new string[0]);
		game.Run("click MainMenu/Buttons/Button_Play", "wait 3", "click Revive/Button_Skip", "click GameOverMenu_0/Button_Next");
		Assert.Equal(Game().getUserHighScore(), Facebook.instance.scores["Player"]);
		Assert.Equal(Game().getUserHighScore(), PlayGameServices.scores[LeaderboardScript.leaderboardIDScores]);
		Assert.Contains("Facebook: shared", game.Run("click GameOverMenu_1/Leaderboard/Buttons/Button_FacebookPost"));
		// The first Google Play click only signs in; the second one opens the leaderboard.
		Assert.Contains("Google Play: signed in", game.Run("click GameOverMenu_1/Leaderboard/Buttons/Button_GooglePlay"));
		Assert.Contains("Google Play: leaderboard", game.Run("click GameOverMenu_1/Leaderboard/Buttons/Button_GooglePlay"));
	}
}
