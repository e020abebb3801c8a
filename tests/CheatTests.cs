/*
 * Checks the cheat menu and the debug display under each ProdDebug.CurrentLogMode. In EditorMode
 * the cheat menu grants currency, toggles a full-speed start and pulls a test popup. In Prod the
 * debug labels show the run while the cheat button stays inactive, and in Distro both stay off.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The game ships in Distro; each test sets the developers' mode with its own call, and it is set back after.
public class CheatTests : IDisposable
{
	/// <summary>
	/// xUnit disposes the test class after each test, so every test begins in Distro unless it sets
	/// another mode first.
	/// </summary>
	public void Dispose()
	{
		ProdDebug.CurrentLogMode = LogMode.Distro;
	}

	static string[] DebugTexts()
	{
		// Reads the five DebugInfo labels in a fixed order, so index 4 is always the speed label.
		return new[] { "PatchIndex", "LevelIndex", "Difficulty", "Device", "PlayerSpeed" }.Select(text => Session.Find<GUIText>("DebugInfo/" + text).text).ToArray();
	}

	[Fact]
	public void TheCheatMenuAddsCurrencyTogglesAFullSpeedStartAndPullsATestPopup()
	{
		ProdDebug.CurrentLogMode = LogMode.EditorMode;
		Session game = Session.AtMainMenu(0);
		GameController hGameController = Session.Find<GameController>("Player");
		int coins = hGameController.getUserStandardCurrency();
		int premium = hGameController.getUserPremiumCurrency();
		// The label shows that each currency button grants 100, which the balance checks below
		// rely on.
		Assert.Contains("Button_StandardCurrency/Label: \"100 Standard Currency\"", game.Run("click MainMenu/Buttons/Button_CheatMenu", "show CheatMenu"));
		game.Run("click CheatMenu/Buttons/Button_StandardCurrency", "click CheatMenu/Buttons/Button_PremiumCurrency", "click CheatMenu/Buttons/Button_MaximumSpeedStart");
		Assert.Equal(coins + 100, hGameController.getUserStandardCurrency());
		Assert.Equal(premium + 100, hGameController.getUserPremiumCurrency());
		Assert.Equal(new Color(1, 0, 0), Session.Find<UISprite>("CheatMenu/Buttons/Button_MaximumSpeedStart/Icon").color);

		// Registering a two-button notification and pulling it opens PopupGeneric titled "Test".
		// Its button1 must return to the cheat menu, not to the main menu.
		Assert.Contains("Text/title: \"Test\"", game.Run("click CheatMenu/Buttons/Button_NotificationRegisterTwoButton", "click CheatMenu/Buttons/Button_NotificationPull", "show PopupGeneric"));
		game.Run("click PopupGeneric/Buttons/button1");
		Assert.Equal(Menus.CheatMenu, Session.Menu().getCurrentMenu());
		game.Run("click CheatMenu/Buttons/Button_Back");
		Assert.Equal(Menus.MainMenu, Session.Menu().getCurrentMenu());

		game.Run("click MainMenu/Buttons/Button_Play", "wait 0.1");
		// With the toggle on, the player is already at speed 40 after 0.1 s of the run.
		Assert.Equal(40, Session.Find<PlayerController>("Player").getCurrentForwardSpeed());
	}

	[Fact]
	public void TheDebugDisplayShowsTheRunOutsideDistroWhereTheCheatsStayOff()
	{
		ProdDebug.CurrentLogMode = LogMode.Prod;
		Session game = Session.AtMainMenu(0);
		// The cheat button is not active in Prod, so its click is reported and skipped, while the
		// Play click still starts a run.
		Assert.Contains("click: no active object", game.Run("click MainMenu/Buttons/Button_CheatMenu", "click MainMenu/Buttons/Button_Play", "wait 2"));
		// Speed changes during the run, so only the first four labels are compared in full.
		Assert.Equal(new[] { "Patch: 4,4", "Pattern: 0", "Easy", "Device: " + Session.Find<GameController>("Player").getDeviceQualityLevel() }, DebugTexts().Take(4));
		Assert.StartsWith("Speed: ", DebugTexts()[4]);
	}

	[Fact]
	public void InDistroTheDebugDisplayStaysEmptyAndTheCheatButtonInactive()
	{
		Session game = Session.AtMainMenu(0);
		Assert.Contains("click: no active object", game.Run("click MainMenu/Buttons/Button_CheatMenu", "click MainMenu/Buttons/Button_Play", "wait 2"));
		Assert.All(DebugTexts(), text => Assert.Equal("", text));
	}
}
