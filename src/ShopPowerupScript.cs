/*
 * A shop row for one powerup, chosen by casting itemIndex to Powerups. It reads the level, next
 * description and cost from PowerupController, and spends standard currency through GameController
 * to upgrade. Start wires the upgrade button, fills the labels, then collapses the row. Expanding
 * a row first has ShopScript close every row, then refreshes this one's text, and passes the new
 * state and itemIndex to ShopScript to move the rows.
 */
using UnityEngine;

/// <summary>
/// A powerup row of the shop, in the order of Powerups. A tap expands it to show the next level's
/// description and upgrade cost, and collapses the other rows.
/// </summary>
public class ShopPowerupScript : MonoBehaviour
{
	private const int maxHeight = 28;
	private const int minHeight = 14;

	public int itemIndex;

	/// <summary>
	/// Starting true lets Start's maximizePowerupItem(false) pass the unchanged-state check, so the
	/// row really collapses: details hidden and background shrunk.
	/// </summary>
	private bool itemMaximized = true;
	private GameObject goDetails;
	private UISprite uisBackground;
	private UILabel uilTitle;
	private UILabel uilLevel;
	private UILabel uilDescription;
	private UILabel uilCost;

	private ShopScript hShopScript;
	private PowerupController hPowerupController;
	private MenuScript hMenuScript;
	private GameController hGameController;
	private MissionsController hMissionsController;

	void Start()
	{
		hShopScript = GameObject.Find("GUIGroup/MenuGroup/Shop").GetComponent<ShopScript>();
		hPowerupController = GameObject.Find("Player").GetComponent<PowerupController>();
		hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		hMissionsController = GameObject.Find("Player").GetComponent<MissionsController>();
		UIEventListener.Get(transform.Find("Details/Button_Upgrade").gameObject).onClick += handleUpgradeButton;
		uisBackground = transform.Find("Background").GetComponent<UISprite>();
		uilTitle = transform.Find("Text_Title").GetComponent<UILabel>();
		uilLevel = transform.Find("Text_Level").GetComponent<UILabel>();
		goDetails = transform.Find("Details").gameObject;
		uilDescription = goDetails.transform.Find("Text_Description").GetComponent<UILabel>();
		uilCost = goDetails.transform.Find("Button_Upgrade/Text_Cost").GetComponent<UILabel>();
		updatePowerupItem();
		maximizePowerupItem(false);
	}

	void OnClick()
	{
		maximizePowerupItem(!itemMaximized);
	}

	public void maximizePowerupItem(bool state)
	{
		// Returning when the state is unchanged keeps a repeated call from resizing and shifting
		// the rows a second time.
		if (itemMaximized == state)
		{
			return;
		}
		if (state)
		{
			hShopScript.closeAllPowerupItems();
			updatePowerupItem();
		}
		uisBackground.height = state ? maxHeight : minHeight;
		itemMaximized = state;
		NGUITools.SetActive(goDetails, state);
		hShopScript.shiftPowerupItemsVertically(state, itemIndex);
	}

	/// <summary>
	/// Spends coins on the next level, or offers more coins when there are too few; nothing past the
	/// last level.
	/// </summary>
	private void handleUpgradeButton(GameObject button)
	{
		Powerups type = (Powerups)itemIndex;
		Powerup powerup = hPowerupController.getPowerup(type);
		// currentLevel is zero-based. With levelCount 3, levels 0 and 1 can still upgrade, and
		// level 2 is the last, where the button does nothing.
		if (powerup.currentLevel + 1 >= powerup.levelCount)
		{
			return;
		}
		// upgradeCost[currentLevel] prices the step from currentLevel to the next level. At level
		// 0 that is the first listed cost, since the data file lists costs only for levels after
		// the first.
		int cost = powerup.upgradeCost[powerup.currentLevel];
		if (hGameController.getUserStandardCurrency() < cost)
		{
			hMenuScript.ShowIAPMenu(cost, false);
			return;
		}
		hGameController.updateUserStandardCurrency(-cost);
		hPowerupController.upgradePowerup(type);
		hMissionsController.incrementMissionCount(MissionTypes.UpgradePowerup);
		AnalyticsController.LogEvent(type + "Upgrade");
		hShopScript.updateCurrencyOnHeader();
		updatePowerupItem();
	}

	// The level reached, and what the next one gives and costs.
	private void updatePowerupItem()
	{
		Powerup powerup = hPowerupController.getPowerup((Powerups)itemIndex);
		uilTitle.text = ((Powerups)itemIndex).ToString();
		// Shown one-based: currentLevel 0 with levelCount 3 reads "Level 1/3".
		uilLevel.text = "Level " + (powerup.currentLevel + 1) + "/" + powerup.levelCount;
		if (powerup.currentLevel + 1 < powerup.levelCount)
		{
			uilDescription.text = powerup.shopDescription[powerup.currentLevel + 1];
			uilCost.text = hMenuScript.parseCurrencyToString(powerup.upgradeCost[powerup.currentLevel]);
		}
		else
		{
			// At the last level there is no next description, so the current one stays and the
			// cost reads Max.
			uilDescription.text = powerup.shopDescription[powerup.currentLevel];
			uilCost.text = "Max";
		}
	}
}
