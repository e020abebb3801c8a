using System.Linq;
using UnityEngine;
using Xunit;

public class GameSceneTests
{
	static GameController Game()
	{
		return Session.Find<GameController>("Player");
	}

	[Fact]
	public void AfterLoadingTheMainMenuIsUpWithTheOpeningSetTheCharacterAndTheDog()
	{
		// AtMainMenu is called here with no argument, unlike the calls with 0 or 1 in the other
		// test classes.
		Session game = Session.AtMainMenu();
		string screen = game.Run("show GUIGroup/MenuGroup");
		Assert.Equal(Menus.MainMenu, Session.Menu().getCurrentMenu());
		Assert.Contains("[title_normal]", screen);
		Assert.DoesNotContain("title_quaidday", screen);
		// KnifeSharpen must play within the first 4 s, and DogBark must not come in the 30 s
		// after.
		Assert.Contains("Sound: KnifeSharpen", game.Run("wait 4"));
		Assert.DoesNotContain("DogBark", game.Run("wait 30"));
		Assert.Contains("Anim", string.Join(",", Session.Find<Animator>("MainMenuCharacter").played));

		// While the message popup is open, KnifeSharpen must not play for 8 s. Once it is handled
		// and the main menu closed, DogBark must come within 120 s.
		Session.Menu().showMessagePopup("Hello");
		Assert.DoesNotContain("KnifeSharpen", game.Run("wait 8"));
		Session.Menu().handlerMessagePopup();
		Session.Menu().CloseMenu((int)Menus.MainMenu);
		Assert.Contains("Sound: DogBark", game.Run("wait 120"));
	}

	[Fact]
	public void ThePlayersDataLastsAcrossARestartAndAFirstStartHasTheDataFilesDefaults()
	{
		Session game = Session.AtMainMenu();
		GameController hGameController = Game();
		// The defaults are no currency, character 0 in skin 0, and character 1 not owned. The IAP
		// cost stays at -1 until the store's prices are downloaded, as the purchase test below
		// shows.
		Assert.True(hGameController.isFirstLaunch());
		Assert.Equal(0, hGameController.getUserStandardCurrency());
		Assert.Equal(0, hGameController.getEquippedCharacterID());
		Assert.Equal(0, hGameController.getCurrentCharacterSkin().ID);
		Assert.Equal(OwnershipState.NotOwned, hGameController.getCharacterCharacter(1).ownershipState);
		Assert.Equal(-1f, hGameController.getIAPList()[0].cost);

		hGameController.updateUserStandardCurrency(700);
		hGameController.updateUserPremiumCurrency(9);
		hGameController.updateEquippedCharacterCharacter(1);
		hGameController.updateEquippedCharacterSkin(2);
		hGameController.updateAccessoryOwnershipState(1, true);
		// The high score goes straight into PlayerPrefs2 and is saved before the restart. The
		// other values go through GameController's update methods.
		PlayerPrefs2.setInt("HighScore", 1234);
		PlayerPrefs2.save();
		game.Restart();
		// The restarted game gets the same 10.5 s as the restart in AdsTests before it is queried.
		game.Run("wait 10.5");

		// Fetched again after the restart instead of reusing the reference taken before it.
		hGameController = Game();
		Assert.False(hGameController.isFirstLaunch());
		Assert.Equal(700, hGameController.getUserStandardCurrency());
		Assert.Equal(9, hGameController.getUserPremiumCurrency());
		Assert.Equal(1234, hGameController.getUserHighScore());
		Assert.Equal(1, hGameController.getEquippedCharacterID());
		// Equipping character 1 leaves character 0 Owned, and skin 2 stays recorded as character
		// 0's equipped skin.
		Assert.Equal(OwnershipState.Owned, hGameController.getCharacterCharacter(0).ownershipState);
		Assert.Equal(2, hGameController.getCurrentEquippedSkinFor(0).ID);
		Assert.Equal(OwnershipState.Equipped, hGameController.getCharacterAccessory(1).ownershipState);
	}

	[Fact]
	public void PopupsOpenOverTheMenuAndTheirButtonsAndBackCloseThem()
	{
		Session game = Session.AtMainMenu();
		// Escape on the main menu opens the quit popup. No must return to the main menu, and Yes,
		// at the end, must log the quit.
		Assert.Contains("\"Quit the game?\"", game.Run("key Escape", "show ExitGame_Popup"));
		Assert.Equal(Menus.ExitGame_Popup, Session.Menu().getCurrentMenu());
		game.Run("click ExitGame_Popup/Button_No");
		Assert.Equal(Menus.MainMenu, Session.Menu().getCurrentMenu());

		Session.Menu().showMessagePopup("Facebook Login Successful");
		Assert.Contains("\"Facebook Login Successful\"", game.Run("show Message_Popup"));
		game.Run("click Message_Popup/Button_OK");
		Assert.Equal(Menus.MainMenu, Session.Menu().getCurrentMenu());

		bool closed = false;
		// ShowIAPMenu(1500, ...) must show the amount as "1,500". Escape must run the close
		// callback, log the cancel event and leave no popup active.
		Session.Menu().ShowIAPMenu(1500, false, () => closed = true);
		Assert.Contains("\"You need 1,500 coins\"", game.Run("show IAP_Popup"));
		string output = game.Run("key Escape");
		Assert.True(closed);
		Assert.Contains("Flurry: event IAPPopupCancelButton", output);
		Assert.Equal(Menus.MainMenu, Session.Menu().getCurrentMenu());
		Assert.Contains("no active object", game.Run("show IAP_Popup"));

		Assert.Contains("Application: quit", game.Run("key Escape", "click Button_Yes"));
	}

	[Fact]
	public void CurrencyUpdatesAreChangesAndOwnershipNeverGoesBackToNotOwned()
	{
		Session.AtMainMenu();
		GameController hGameController = Game();
		// An update adds the signed amount: 500, then -200, leaves 300.
		hGameController.updateUserStandardCurrency(500);
		hGameController.updateUserStandardCurrency(-200);
		Assert.Equal(300, hGameController.getUserStandardCurrency());

		// Buying a character without a chosen skin dresses it in its first costume.
		hGameController.updateEquippedCharacterCharacter(2);
		// Character 2's first costume is skin 4. Equipping it leaves character 0 Owned, and
		// switching back to character 0 gives it skin 0 again.
		Assert.Equal(4, hGameController.getCurrentEquippedSkinFor(2).ID);
		Assert.Equal(OwnershipState.Owned, hGameController.getCharacterCharacter(0).ownershipState);
		hGameController.updateEquippedCharacterCharacter(0);
		Assert.Equal(0, hGameController.getCurrentEquippedSkinFor(0).ID);
		// Character 1 was never equipped, so it has no equipped skin and reports ID -1. Only one
		// of the three characters may be Equipped at a time.
		Assert.Equal(-1, hGameController.getCurrentEquippedSkinFor(1).ID);
		Assert.Single(Enumerable.Range(0, 3), i => hGameController.getCharacterCharacter(i).ownershipState == OwnershipState.Equipped);

		hGameController.updateEquippedCharacterSkin(1);
		// Equipping skin 1 for character 0 drops skin 0 from Equipped to Owned.
		Assert.Equal(OwnershipState.Owned, hGameController.getCharacterSkin(0).ownershipState);
		Assert.Equal(OwnershipState.Equipped, hGameController.getCharacterCharacter(0).costumes.Single(s => s.ID == 1).ownershipState);

		// Removing an accessory that was never owned leaves it NotOwned. Once owned, removing it
		// leaves it Owned, not NotOwned.
		hGameController.updateAccessoryOwnershipState(0, false);
		Assert.Equal(OwnershipState.NotOwned, hGameController.getCharacterAccessory(0).ownershipState);
		hGameController.updateAccessoryOwnershipState(0, true);
		hGameController.updateAccessoryOwnershipState(0, false);
		Assert.Equal(OwnershipState.Owned, hGameController.getCharacterAccessory(0).ownershipState);
		// Clearing the returned list must not touch what is stored, so skin 0 still has two
		// accessories.
		hGameController.getCharacterAccessoriesViaSkinID(0).Clear();
		Assert.Equal(2, hGameController.getCharacterAccessoriesViaSkinID(0).Count);
	}

	[Fact]
	public void AnUnpaidPurchaseCreditsNothingAndAPaidOneCreditsItsRewardAndBonus()
	{
		Session game = Session.AtMainMenu();
		GameController hGameController = Game();
		hGameController.purchaseInAppSKU("marbles_small");
		// Without payNextPurchaseInTest, the purchase is logged as unpaid and no premium currency
		// is credited.
		Assert.Contains("Store: purchase marbles_small unpaid", game.Run());
		Assert.Equal(0, hGameController.getUserPremiumCurrency());

		Store.Billing.payNextPurchaseInTest("marbles_small");
		hGameController.purchaseInAppSKU("marbles_small");
		// The paid purchase gives 12 premium currency: its reward and its bonus together.
		Assert.Equal(12, hGameController.getUserPremiumCurrency());
		hGameController.downloadIAPDataFromStore();
		Assert.True(hGameController.didIAPDataDownloadAfterLaunch());
		// Downloading the store data replaces the first-start cost of -1 with the store price of
		// 0.99.
		Assert.Equal(0.99f, hGameController.getIAPList()[0].cost);
	}

	[Fact]
	public void TheMenuStateKeepsThePreviousMenuAndTheMenuBeneathEachPopup()
	{
		Session.AtMainMenu();
		MenuScript hMenuScript = Session.Menu();
		// Closing the main menu leaves no current menu and records MainMenu as the previous menu.
		hMenuScript.CloseMenu((int)Menus.MainMenu);
		Assert.Equal(MenuEnum.HIDDEN_NONE, hMenuScript.getCurrentMenu());
		Assert.Equal((int)Menus.MainMenu, hMenuScript.getPreviousMenu());

		// A menu shown while none is current leaves the previous one alone.
		hMenuScript.ShowMenu((int)Menus.Shop);
		Assert.Equal((int)Menus.MainMenu, hMenuScript.getPreviousMenu());
		// The popups stack over Shop: closing Message_Popup brings back IAP_Popup, and closing
		// that brings back Shop.
		hMenuScript.ShowMenu((int)Menus.IAP_Popup);
		hMenuScript.ShowMenu((int)Menus.Message_Popup);
		Assert.True(hMenuScript.isPopupMenuActive());
		hMenuScript.CloseMenu((int)Menus.Message_Popup);
		Assert.Equal(Menus.IAP_Popup, hMenuScript.getCurrentMenu());
		hMenuScript.CloseMenu((int)Menus.IAP_Popup);
		// The second close of IAP_Popup changes nothing: Shop stays current and MainMenu stays
		// previous.
		hMenuScript.CloseMenu((int)Menus.IAP_Popup);
		Assert.Equal(Menus.Shop, hMenuScript.getCurrentMenu());
		Assert.Equal((int)Menus.MainMenu, hMenuScript.getPreviousMenu());
		// -1 names no menu, so Shop stays current.
		hMenuScript.CloseMenu(-1);
		Assert.Equal(Menus.Shop, hMenuScript.getCurrentMenu());
	}
}
