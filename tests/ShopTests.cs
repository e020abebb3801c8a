/*
 * Exercises the shop screens from end to end. Each test starts at the main menu through Session
 * and sets balances directly on the GameController. It then drives clicks, swipes and waits, and
 * reads balances, ownership states and the printed dumps of objects. Several tests call Restart
 * and wait 10.5 seconds to confirm that purchases outlast a save and reload of the same data.
 * Game() looks the component up again on every call, so values read after a restart come from the
 * reloaded scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	static GameController Game()
	{
		return Session.Find<GameController>("Player");
	}

	/// <summary>
	/// Both balances are set before the shop opens. The tab argument is a button name under
	/// ShopHome/Buttons, and the one-second wait lets the shop finish opening before the test
	/// clicks inside it.
	/// </summary>
	static Session InShop(int coins, int marbles, string tab)
	{
		Session game = Session.AtMainMenu();
		Game().updateUserStandardCurrency(coins);
		Game().updateUserPremiumCurrency(marbles);
		game.Run("click MainMenu/Buttons/Button_Shop", "click ShopHome/Buttons/" + tab, "wait 1");
		return game;
	}

	[Fact]
	public void APowerupUpgradeSpendsItsCostUpToTheLastLevelAndLasts()
	{
		// The balance is traced through the upgrades: 1,500 minus 500 leaves 1,000 for the first
		// upgrade. The next upgrade takes that to 0, and a third finds nothing to spend.
		Session game = InShop(1500, 0, "Tab_Powerups");
		game.Run("click PowerupItem_0", "click PowerupItem_0/Details/Button_Upgrade");
		Assert.Equal(1000, Game().getUserStandardCurrency());
		Assert.Contains("Text_Level: \"Level 2/5\"", game.Run("show PowerupItem_0"));
		// The assert holds only when entry 1 of the Magnetism duration array is 12.
		Assert.Equal(14, Session.Find<PowerupController>("Player").getPowerup(Powerups.Magnetism).duration[1] + 2);

		// The next level costs 1,000: the exact balance is enough.
		game.Run("click PowerupItem_0/Details/Button_Upgrade");
		Assert.Equal(0, Game().getUserStandardCurrency());
		// With a zero balance, the upgrade opens the IAP popup instead of spending.
		game.Run("click PowerupItem_0/Details/Button_Upgrade");
		Assert.Equal(Menus.IAP_Popup, Session.Find<MenuScript>("GUIGroup/MenuGroup").getCurrentMenu());

		// After the restart, level 2 comes back from saved data. Five direct upgrade calls from
		// there end at level 4, not 7, so the upgrades stop adding levels at 4.
		game.Restart();
		game.Run("wait 10.5");
		PowerupController hPowerupController = Session.Find<PowerupController>("Player");
		Assert.Equal(2, hPowerupController.getPowerup(Powerups.Magnetism).currentLevel);
		for (int i = 0; i < 5; i++)
		{
			hPowerupController.upgradePowerup(Powerups.Magnetism);
		}
		Assert.Equal(4, hPowerupController.getPowerup(Powerups.Magnetism).currentLevel);
	}

	[Fact]
	public void TheGameOverShopKeepsItsTabsAndBackReturnsToTheGameOverScreen()
	{
		Session game = Session.AtMainMenu();
		// After 14 seconds of play the Revive screen is up. Skip and Next lead to the second
		// game-over menu, whose Shop button opens the shop.
		game.Run("click MainMenu/Buttons/Button_Play", "wait 14", "click Revive/Button_Skip", "click GameOverMenu_0/Button_Next", "click GameOverMenu_1/Button_Shop");
		Assert.Contains("\"UTILITIES\"", game.Run("click ShopHome/Buttons/Tab_Utilities", "show Shop/ShopHome/Text_Title"));
		// Back returns to the game-over menu the shop came from, not to the main menu.
		game.Run("click ShopHome/Buttons/Button_Back");
		Assert.Equal(Menus.GameOverMenu_1, Session.Menu().getCurrentMenu());
	}

	[Fact]
	public void MoreCoinsAndMoreMarblesOpenTheCoinPacks()
	{
		Session game = InShop(0, 0, "Tab_Powerups");
		Assert.Contains("\"MORE STUFF\"", game.Run("click ShopHome/CurrencyGroup/StandardCurrency/Button_MoreCoins", "show Shop/ShopHome/Text_Title"));
		// The shop goes back to another tab between the two clicks, so the marbles button is
		// checked from a fresh state too.
		game.Run("click ShopHome/Buttons/Tab_Powerups");
		Assert.Contains("\"MORE STUFF\"", game.Run("click ShopHome/CurrencyGroup/PremiumCurrency/Button_MoreMarbles", "show Shop/ShopHome/Text_Title"));
	}

	[Fact]
	public void BuyingAHeadstartSpendsItsCostAndAddsOne()
	{
		Session game = InShop(2500, 0, "Tab_Utilities");
		// The balance falls from 2,500 to 500, which prices the headstart at 2,000. The second buy
		// cannot be afforded, so the owned count stays at 1.
		Assert.Contains("Flurry: event HeadstartPurchase", game.Run("click Utility_Headstart/Button_Buy"));
		Assert.Equal(500, Game().getUserStandardCurrency());
		Assert.Contains("Text_Owned: \"Owned: 1\"", game.Run("show Utility_Headstart"));
		game.Run("click Utility_Headstart/Button_Buy");
		Assert.Equal(1, Game().getUtility(Utilities.Headstart).ownedCount);
	}

	[Fact]
	public void IAPPacksListTheStorePricesAndAnUnpaidBuyChangesNoBalance()
	{
		Session game = InShop(0, 0, "Tab_IAP");
		string packs = game.Run("click ShopHome/Buttons/Tab_Powerups", "click ShopHome/Buttons/Tab_IAP", "wait 0.1", "show IAPTab");
		Assert.Contains("\"Handful of Marbles\"", packs);
		Assert.Contains("Item_Cost: \"$0.99\"", packs);
		// The unpaid store purchase must leave both currencies untouched.
		Assert.Contains("Store: purchase coins_pile unpaid", game.Run("click IAPItem(Clone)/Buttons/Button_Buy#1"));
		Assert.Equal(0, Game().getUserStandardCurrency());
		Assert.Equal(0, Game().getUserPremiumCurrency());
	}

	[Fact]
	public void ACharacterBoughtIsEquippedForTheNextRunAndOneTooDearLeadsToTheIAPTab()
	{
		Session game = InShop(12000, 0, "Tab_Characters");
		// The balance falls from 12,000 to 2,000, so the next character costs 10,000. It becomes
		// character 1, and after a tenth of a second its model replaces the previous one under the
		// player's CharacterGroup.
		game.Run("swipe left", "wait 1", "click DescriptionGroup/Buttons/NotOwned");
		Assert.Equal(2000, Game().getUserStandardCurrency());
		Assert.Equal(1, Game().getEquippedCharacterID());
		game.Run("wait 0.1");
		Assert.Contains(GameObject.Find("Player/CharacterGroup").transform.Cast<Transform>(), c => c.name == "chutki(Clone)");
		Assert.DoesNotContain(GameObject.Find("Player/CharacterGroup").transform.Cast<Transform>(), c => c.name == "Sheeda_Pants(Clone)");

		// The following character costs more than the 2,000 left, which opens the IAP popup. Its
		// Buy button switches the shop to the IAP menu and leaves the equipped character
		// unchanged.
		game.Run("swipe left", "wait 1", "click DescriptionGroup/Buttons/NotOwned");
		Assert.Equal(Menus.IAP_Popup, Session.Find<MenuScript>("GUIGroup/MenuGroup").getCurrentMenu());
		game.Run("click IAP_Popup/Button_Buy");
		Assert.Equal(ShopMenus.IAPs, Session.Find<ShopScript>("GUIGroup/MenuGroup/Shop").getCurrentMenu());
		Assert.Equal(1, Game().getEquippedCharacterID());
	}

	[Fact]
	public void TheCarouselTurnedTwiceInARowEndsWithOnlyTheChosenCharacterLarge()
	{
		Session game = InShop(0, 0, "Tab_Characters");
		game.Run("click CharactersTab/Buttons/Icon_RightArrow", "click CharactersTab/Buttons/Icon_RightArrow", "wait 1");
		// Two quick turns followed by a one-second wait must leave exactly one enlarged character,
		// at 1.3, between two at 0.5.
		Assert.Equal(new[] { 0.5f, 1.3f, 0.5f }, Session.Find<CharactersTabScript>("Shop/CharactersTab").charGroup.Cast<Transform>().Select(c => c.localScale.x));
	}

	[Fact]
	public void ACostumeAndItsAccessoriesAreBoughtEquippedAndKept()
	{
		Session game = InShop(50000, 100, "Tab_Characters");
		game.Run("click CharactersTab/Buttons/costume", "click CharactersTab/Buttons/costume", "wait 1");
		// The costume grid gets one child per skin of character 0.
		Assert.Equal(Game().getCharacterSkinFor(0).Count, GameObject.Find("Costumes/ScrollArea/grid").transform.childCount);
		game.Run("click AccessoryItem(Clone)/Group_1/Button_Buy#1", "wait 1", "click AccessoryItem(Clone)/Group_1/Button_Buy#2");
		// Together the two accessory buys cost 3,000. Afterwards the later one is Equipped and the
		// earlier one drops back to Owned.
		Assert.Equal(47000, Game().getUserStandardCurrency());
		Assert.Equal(OwnershipState.Owned, Game().getCharacterAccessory(0).ownershipState);
		Assert.Equal(OwnershipState.Equipped, Game().getCharacterAccessory(1).ownershipState);

		game.Run("click CostumeItem(Clone)/Group_1/Button_Buy#2", "wait 1");
		// Buying a costume equips it, with a nonzero ID, and puts skin 0 back to Owned.
		CharacterSkin worn = Game().getCurrentEquippedSkinFor(0);
		Assert.NotEqual(0, worn.ID);
		Assert.Equal(OwnershipState.Owned, Game().getCharacterSkin(0).ownershipState);

		// After reloading, the same skin and the same accessory states must come back from saved
		// data.
		game.Restart();
		game.Run("wait 10.5");
		Assert.Equal(worn.ID, Game().getCurrentEquippedSkinFor(0).ID);
		Assert.Equal(OwnershipState.Equipped, Game().getCharacterAccessory(1).ownershipState);
		Assert.Equal(OwnershipState.Owned, Game().getCharacterAccessory(0).ownershipState);
	}
}
