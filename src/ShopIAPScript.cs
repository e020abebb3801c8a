/*
 * Fills one in-app purchase tile from an IAP record. Init copies the record's price, rewards and
 * name into fields. Start must run after Init: it finds the tile's widgets, writes the text and
 * wires up the buy button. In distribution log modes a click goes to the store by storeID, and in
 * editor mode it credits the reward directly. A negative price hides the buy button in
 * distribution modes, and a percentage bonus banner appears only while the special occasion is
 * active.
 */
using UnityEngine;

public class ShopIAPScript : MonoBehaviour
{
	IAP iapSKU;

	Powerups currencyType;
	float realCurrencyCost;
	int   virtualCurrencyReward;
	int   virtualCurrencyBonusReward;
	string itemName;
	string currencyPrefix;

	UILabel uilName;
	UISprite[] uisIcon;
	UILabel uilCost;
	UILabel uilReward;
	GameObject buyButton;
	UISprite uisSaleOverlaySprite;
	UILabel uilSaleOverlayText;

	ShopScript  		hShopScript;
	GameController 		hGameController;
	SoundController		hSoundController;
	MenuScript			hMenuScript;
	SpecialOccasionsController hSpecialOccasionsController;

	void Start()
	{
		hShopScript = GameObject.Find("GUIGroup/MenuGroup/Shop").GetComponent<ShopScript>();
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		hSoundController = GameObject.Find("SoundManager").GetComponent<SoundController>();
		hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
		hSpecialOccasionsController = GameObject.Find("Player").GetComponent<SpecialOccasionsController>();



		currencyPrefix = iapSKU.costCurrencyPrefix;

		uilName = transform.Find("Text_ItemName").GetComponent<UILabel>();
		uilCost = transform.Find("Item_Cost").GetComponent<UILabel>();
		uilReward = transform.Find("Text_Reward").GetComponent<UILabel>();
		uisSaleOverlaySprite = transform.Find("SaleOverlay").GetComponent<UISprite>();
		uilSaleOverlayText = uisSaleOverlaySprite.transform.Find("Text_Extra").GetComponent<UILabel>();


		uisIcon = new UISprite[2];
		uisIcon[0] = transform.Find("ItemGroup/Icon_Coin").GetComponent<UISprite>();
		uisIcon[1] = transform.Find("ItemGroup/Icon_Marble").GetComponent<UISprite>();

		buyButton = transform.Find("Buttons/Button_Buy").gameObject;

		UIEventListener.Get(buyButton).onClick += handlerBuyButton;

		uilName.text = itemName;
		uilCost.text = currencyPrefix + realCurrencyCost.ToString();
		uilReward.text = hMenuScript.parseCurrencyToString(virtualCurrencyReward);
		uilSaleOverlayText.text = string.Empty;

		uilSaleOverlayText.enabled = false;
		uisSaleOverlaySprite.enabled = false;

		// In distribution modes a negative cost shows a dash and hides the buy button; other modes
		// keep the raw value and the button.
		if(realCurrencyCost < 0)
		{
			if(ProdDebug.CurrentLogMode == LogMode.DistroBetaTest || ProdDebug.CurrentLogMode == LogMode.Distro)
			{
				uilCost.text = "-";
				buyButton.SetActive(false);
			}
		}

		// Premium tiles hide the coin icon at index 0, and other tiles hide the marble icon at
		// index 1.
		if(currencyType == Powerups.PremiumCurrency)
			uisIcon[0].enabled = false;
		else
			uisIcon[1].enabled = false;

		float extraPercentageReward = 0.0f;
		// The bonus is shown relative to the base reward. For example, a reward of 1000 with a
		// bonus of 250 gives 25.0% Extra. The positive-reward check keeps the division away from
		// zero.
		if (hSpecialOccasionsController.isOccasionActive(SpecialOccasions.EidFitr2016) && virtualCurrencyReward > 0)
		{
			extraPercentageReward = 100.0f * ((float) virtualCurrencyBonusReward / (float) virtualCurrencyReward);
		
			uilSaleOverlayText.text = extraPercentageReward.ToString("f1") + "% Extra";
			uilSaleOverlayText.enabled = true;
			uisSaleOverlaySprite.enabled = true;
		}
		else
		{
			uilSaleOverlayText.enabled = false;
			uisSaleOverlaySprite.enabled = false;
		}

	}

	public void Init(IAP sku)
	{
		iapSKU = sku;
		realCurrencyCost = sku.cost;
		currencyPrefix = sku.costCurrencyPrefix;
		virtualCurrencyReward = sku.reward;
		virtualCurrencyBonusReward = sku.additionalReward;
		itemName = sku.name;
		if(sku.isPremium == true)
			currencyType = Powerups.PremiumCurrency;
		else
			currencyType = Powerups.StandardCurrency;
	}

	/// <summary>
	/// Only the prefix and cost are re-read from the record; the name and reward keep the values
	/// that Init copied.
	/// </summary>
	public void UpdateIAPMenuItem()
	{
		currencyPrefix = iapSKU.costCurrencyPrefix;
		realCurrencyCost = iapSKU.cost;
		uilName.text = itemName;
		uilCost.text = currencyPrefix + realCurrencyCost.ToString();
		uilReward.text = hMenuScript.parseCurrencyToString(virtualCurrencyReward);

		if(realCurrencyCost < 0)
		{
			if(ProdDebug.CurrentLogMode == LogMode.DistroBetaTest || ProdDebug.CurrentLogMode == LogMode.Distro)
			{
				uilCost.text = "-";
				buyButton.SetActive(false);
			}
		}
	}

	void handlerBuyButton(GameObject go)
	{
		// Other log modes do nothing here except the header refresh and the tap sound. Editor mode
		// credits the base reward plus the bonus at once; for example, 1000 + 250 adds 1250 to the
		// matching wallet.
		if(ProdDebug.CurrentLogMode == LogMode.DistroBetaTest || ProdDebug.CurrentLogMode == LogMode.Distro)
			hGameController.purchaseInAppSKU(iapSKU.storeID);
		else if(ProdDebug.CurrentLogMode == LogMode.EditorMode)
		{
			if(iapSKU.isPremium == true)
				hGameController.updateUserPremiumCurrency(iapSKU.reward + iapSKU.additionalReward);
			else
				hGameController.updateUserStandardCurrency(iapSKU.reward + iapSKU.additionalReward);
		}

		hShopScript.updateCurrencyOnHeader();
		hSoundController.playGUISound(GUISounds.ButtonTap);
	}
}
