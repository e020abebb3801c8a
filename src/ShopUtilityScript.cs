/*
 * Shows a shop row's utility cost and owned count, and sells one more for coins. Start and
 * updateOwnedUtility both run findReferences first, which finds the controllers, the menu, the
 * shop and the row's labels by scene path only once. A buy short of coins opens the IAP menu;
 * otherwise it takes the coins, adds one owned and logs the purchase (a Headstart also counts its
 * mission), then refreshes the header's coins and the owned label.
 */
using UnityEngine;

/// <summary>
/// A utility row of the shop: how many of its utility the player owns, and a button that buys one
/// more with coins.
/// </summary>
public class ShopUtilityScript : MonoBehaviour
{
	public Utilities utility;

	private UILabel uilOwned;
	private UILabel uilCost;

	private GameController hGameController;
	private MenuScript hMenuScript;
	private ShopScript hShopScript;
	private MissionsController hMissionsController;

	void Start()
	{
		findReferences();
		uilCost.text = hMenuScript.parseCurrencyToString(hGameController.getUtility(utility).cost);
		UIEventListener.Get(transform.Find("Button_Buy").gameObject).onClick += handleBuyButton;
	}

	// ShopScript may ask for the count before this row has started.
	private void findReferences()
	{
		// A set uilOwned stands for all of the lookups having run.
		if (uilOwned != null)
		{
			return;
		}
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		hMissionsController = GameObject.Find("Player").GetComponent<MissionsController>();
		hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
		hShopScript = GameObject.Find("GUIGroup/MenuGroup/Shop").GetComponent<ShopScript>();
		uilOwned = transform.Find("Text_Owned").GetComponent<UILabel>();
		uilCost = transform.Find("Button_Buy/Text_Cost").GetComponent<UILabel>();
	}

	public void updateOwnedUtility()
	{
		findReferences();
		uilOwned.text = "Owned: " + hGameController.getUtility(utility).ownedCount;
	}

	private void handleBuyButton(GameObject button)
	{
		int cost = hGameController.getUtility(utility).cost;
		// Equal coins are enough: with 100 coins and a cost of 100 the buy goes through and leaves
		// 0.
		if (hGameController.getUserStandardCurrency() < cost)
		{
			hMenuScript.ShowIAPMenu(cost, false);
			return;
		}
		hGameController.updateUserStandardCurrency(-cost);
		hGameController.updateUtilityOwnedCount(utility, 1);
		if (utility == Utilities.Headstart)
		{
			hMissionsController.incrementMissionCount(MissionTypes.BuyHeadstart);
			AnalyticsController.LogEvent(AnalyticsEvents.HeadstartPurchase.ToString());
		}
		else
		{
			AnalyticsController.LogEvent(AnalyticsEvents.ScoreBoosterPurchase.ToString());
		}
		hShopScript.updateCurrencyOnHeader();
		updateOwnedUtility();
	}
}
