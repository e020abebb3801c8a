/*
 * Plays through the menus using a Session that starts at the main menu and accepts commands such
 * as click, key, wait and show. Each test checks which screen MenuScript reports as current, and
 * the text a show command returns. Together they cover opening the shop, challenges and tasks and
 * coming back, pausing and resuming a run, and returning from the shop or challenges to whichever
 * screen opened them.
 */
using UnityEngine;
using Xunit;

public class MenuScreenTests
{
	[Fact]
	public void TheShopChallengesAndTasksOpenFromTheMainMenuAndBackReturnsThere()
	{
		Session game = Session.AtMainMenu();
		// Sets the coins before the shop opens, so its currency label should read 1234 with a
		// thousands separator.
		Session.Find<GameController>("Player").updateUserStandardCurrency(1234);
		string shop = game.Run("click MainMenu/Buttons/Button_Shop", "show Shop");
		Assert.Equal(Menus.Shop, Session.Menu().getCurrentMenu());
		Assert.Contains("Text_Title: \"POWER-UPS\"", shop);
		Assert.Contains("Text_StandardCurrency: \"1,234\"", shop);
		Assert.Contains("Text_Title: \"Magnetism\"", shop);
		// Visits every tab and ends on Powerups, so the title should be back to POWER-UPS.
		foreach (string tab in new[] { "Tab_Utilities", "Tab_IAP", "Tab_Characters", "Tab_Powerups" })
		{
			game.Run("click ShopHome/Buttons/" + tab);
		}
		Assert.Contains("Text_Title: \"POWER-UPS\"", game.Run("show ShopHome"));
		game.Run("click ShopHome/Buttons/Button_Back");
		Assert.Equal(Menus.MainMenu, Session.Menu().getCurrentMenu());

		string challenges = game.Run("click MainMenu/Buttons/Button_Challenges", "show Challenges");
		Assert.Contains("Description: \"Jump 10 times (0/10)\"", challenges);
		Assert.Contains("Multiplier_Current/Label: \"x1\"", challenges);
		// Escape, with no button clicked, also returns to the main menu.
		game.Run("key Escape");
		Assert.Equal(Menus.MainMenu, Session.Menu().getCurrentMenu());

		string tasks = game.Run("click MainMenu/Buttons/Button_Tasks", "show Tasks");
		Assert.Contains("Text_Title: \"Jumper\"", tasks);
		Assert.Contains("Text_Title: \"Settings\"", game.Run("click TasksHome/Buttons/Tab_Settings", "show TasksHome"));
		game.Run("key Escape");
		Assert.Equal(Menus.MainMenu, Session.Menu().getCurrentMenu());
		Assert.Contains("[Button_Play]", game.Run("show MainMenu"));
	}

	[Fact]
	public void ThePauseButtonOpensThePauseMenuWhereResumeAndBackGoOnWithTheRun()
	{
		Session game = Session.AtMainMenu(0);
		// Starts a run, lets it go for 1 s, then pauses.
		game.Run("click MainMenu/Buttons/Button_Play", "wait 1", "click HUDGroup/Panel/Button_Pause");
		Assert.Equal(Menus.PauseMenu, Session.Menu().getCurrentMenu());
		Assert.Contains("Description: \"Jump 10 times (0/10)\"", game.Run("show Pause"));
		// While the game is paused, the player's z must not change across a second of waiting.
		float z = GameObject.Find("Player").transform.position.z;
		game.Run("wait 1");
		Assert.Equal(z, GameObject.Find("Player").transform.position.z);

		// Half a second after Resume no menu should be shown, and the player must have moved more
		// than 5 units forward.
		game.Run("click Pause/Home/Buttons/Button_Resume", "wait 0.5");
		Assert.Equal(MenuEnum.HIDDEN_NONE, Session.Menu().getCurrentMenu());
		Assert.True(GameObject.Find("Player").transform.position.z > z + 5);

		// Escape on the pause menu resumes the run, whereas Back opens the exit popup, and No on
		// that popup returns to the pause menu.
		game.Run("click HUDGroup/Panel/Button_Pause", "key Escape", "wait 0.1");
		Assert.Equal(MenuEnum.HIDDEN_NONE, Session.Menu().getCurrentMenu());
		Assert.False(Session.Find<InGameController>("Player").isGamePaused());

		game.Run("click HUDGroup/Panel/Button_Pause", "click Pause/Home/Buttons/Button_Back");
		Assert.Equal(Menus.ExitGame_Popup, Session.Menu().getCurrentMenu());
		game.Run("click ExitGame_Popup/Button_No");
		Assert.Equal(Menus.PauseMenu, Session.Menu().getCurrentMenu());
	}

	[Fact]
	public void BackFromTheShopReturnsToTheScreenItWasOpenedFrom()
	{
		Session game = Session.AtMainMenu();
		game.Run("click MainMenu/Buttons/Button_Challenges", "click ChallengesHome/Button_Shop");
		Assert.Equal(Menus.Shop, Session.Menu().getCurrentMenu());
		game.Run("key Escape");
		Assert.Equal(Menus.ChallengesMenu, Session.Menu().getCurrentMenu());

		game.Run("click ChallengesHome/Buttons/Button_Back", "click MainMenu/Buttons/Button_Tasks", "click TasksHome/Button_Shop", "click ShopHome/Buttons/Button_Back");
		Assert.Equal(Menus.Tasks, Session.Menu().getCurrentMenu());
		game.Run("click TasksHome/Buttons/Button_Back");
		Assert.Equal(Menus.MainMenu, Session.Menu().getCurrentMenu());
	}

	[Fact]
	public void AfterARunTheShopAndChallengesGoBackToTheGameOverScreen()
	{
		Session game = Session.AtMainMenu(1);
		// Skips the revive offer and presses Next, reaching the second game-over screen, whose
		// shop Back returns to it.
		game.Run("click MainMenu/Buttons/Button_Play", "wait 3", "click Revive/Button_Skip", "click GameOverMenu_0/Button_Next");
		game.Run("click GameOverMenu_1/Button_Shop");
		Assert.Equal(Menus.Shop, Session.Menu().getCurrentMenu());
		game.Run("click ShopHome/Buttons/Button_Back");
		Assert.Equal(Menus.GameOverMenu_1, Session.Menu().getCurrentMenu());

		// Opens the challenges directly through MenuScript and ChallengesScript after closing the
		// game-over screen. Escape should still return to the second game-over screen.
		Session.Menu().CloseMenu((int)Menus.GameOverMenu_1);
		Session.Menu().ShowMenu((int)Menus.ChallengesMenu);
		Session.Find<ChallengesScript>("GUIGroup/MenuGroup/Challenges").ShowMenu((int)ChallengesSubMenus.MissionsMenu);
		game.Run("key Escape");
		Assert.Equal(Menus.GameOverMenu_1, Session.Menu().getCurrentMenu());
	}
}
