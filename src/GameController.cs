using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Keeps the player's data: the data files, currencies, scores, flags, characters, skins,
/// accessories and the IAP list, saved through PlayerPrefs2. Everything is loaded in Awake, since
/// other scripts ask for it from their Start.
/// </summary>
public class GameController : MonoBehaviour
{
	private const int defaultScoreMultiplier = 1;
	private const int defaultMaxScoreMultiplier = 30;

	private int standardCurrency;
	private int premiumCurrency;
	private int highScore;
	private int scoreMultiplier;
	private bool firstLaunch;
	private bool hasStartedARunSinceLaunch = false;
	private bool tutorialEnabled;
	private Quality deviceQuality;

	private List<CharacterSkin> skins = new List<CharacterSkin>();
	private List<CharacterCharacter> characters = new List<CharacterCharacter>();
	private List<CharacterAccessory> accessories = new List<CharacterAccessory>();
	private List<IAP> iapList = new List<IAP>();
	private Utility[] utilities = new Utility[Enum.GetNames(typeof(Utilities)).Length];
	private bool isIAPDataDownloaded = false;

	// The in-game model of the equipped skin, made by instantiateCharacter.
	private GameObject goCharacterModel;

	void Awake()
	{
		AnalyticsController.startSession();

		firstLaunch = !PlayerPrefs2.hasKey("HasLaunchedBefore");
		PlayerPrefs2.setBool("HasLaunchedBefore", true);

		standardCurrency = PlayerPrefs2.getInt("StandardCurrency");
		premiumCurrency = PlayerPrefs2.getInt("PremiumCurrency");
		highScore = PlayerPrefs2.getInt("HighScore");
		scoreMultiplier = PlayerPrefs2.hasKey("ScoreMultiplier") ? PlayerPrefs2.getInt("ScoreMultiplier") : defaultScoreMultiplier;
		tutorialEnabled = !PlayerPrefs2.hasKey("TutorialEnabled") || PlayerPrefs2.getBool("TutorialEnabled");

		if (!PlayerPrefs2.hasKey("DeviceQuality"))
		{
			PlayerPrefs2.setInt("DeviceQuality", (int)detectDeviceQuality());
		}
		deviceQuality = (Quality)PlayerPrefs2.getInt("DeviceQuality");

		loadCharacterSkins();
		loadCharacterAccessories();
		loadIAPList();
		loadUtilities();
		PlayerPrefs2.save();
	}

	void Start()
	{
		ProdDebug.setDeviceQuality(deviceQuality);
	}

	private Quality detectDeviceQuality()
	{
		if (SystemInfo.processorCount >= 4)
		{
			return Quality.Good;
		}
		return SystemInfo.processorCount >= 2 ? Quality.Moderate : Quality.Low;
	}

	/// <summary>
	/// The lines of Resources/Data/(file).txt, without line ends or a trailing empty line; none when
	/// there is no such file.
	/// </summary>
	public string[] getFileData(DataFiles file)
	{
		TextAsset data = Resources.Load<TextAsset>("Data/" + file);
		if (data == null)
		{
			return new string[0];
		}
		string[] lines = data.text.Trim('\uFEFF', ' ', '\t', '\r', '\n').Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			lines[i] = lines[i].TrimEnd('\r');
		}
		return lines;
	}

	private static Reward parseReward(string amount, string isPremium)
	{
		Reward reward;
		reward.amount = int.Parse(amount);
		reward.premiumCurrencyReward = isPremium == "1";
		return reward;
	}

	// One skin per line: ID;characterID;isCharacter;name;description;iconName;idleAnimName;cost;
	// premium (1 or 0);mesh;texture;ownership (-1, 0 or 1). A character is its isCharacter skin.
	private void loadCharacterSkins()
	{
		foreach (string line in getFileData(DataFiles.CharacterSkins))
		{
			string[] f = line.Split(';');
			CharacterSkin skin = new CharacterSkin();
			skin.ID = int.Parse(f[0]);
			skin.characterID = int.Parse(f[1]);
			skin.isCharacter = f[2] == "1";
			skin.name = f[3];
			skin.description = f[4];
			skin.iconName = f[5];
			skin.idleAnimName = f[6];
			skin.cost = parseReward(f[7], f[8]);
			skin.eMesh = (CharacterMeshes)Enum.Parse(typeof(CharacterMeshes), f[9]);
			skin.sTextureName = f[10];
			skin.ownershipState = loadState("SkinState_" + skin.ID, (OwnershipState)int.Parse(f[11]));
			skins.Add(skin);

			if (skin.isCharacter)
			{
				CharacterCharacter character = new CharacterCharacter();
				character.ID = skin.characterID;
				character.name = skin.name;
				character.description = skin.description;
				character.iconName = skin.iconName;
				character.cost = skin.cost;
				character.ownershipState = loadState("CharacterState_" + character.ID, (OwnershipState)int.Parse(f[11]));
				characters.Add(character);
			}
		}
		characters.Sort((a, b) => a.ID.CompareTo(b.ID));
	}

	// One accessory per line: ID;skinID;name;description;iconName;cost;premium;types;low-poly
	// paths;mid-poly paths;ownership. Lists inside a field are separated by commas.
	private void loadCharacterAccessories()
	{
		foreach (string line in getFileData(DataFiles.CharacterAccessories))
		{
			string[] f = line.Split(';');
			CharacterAccessory accessory = new CharacterAccessory();
			accessory.ID = int.Parse(f[0]);
			accessory.skinID = int.Parse(f[1]);
			accessory.name = f[2];
			accessory.description = f[3];
			accessory.iconName = f[4];
			accessory.cost = parseReward(f[5], f[6]);
			accessory.type = Array.ConvertAll(f[7].Split(','), t => (CharacterAccessoryTypes)Enum.Parse(typeof(CharacterAccessoryTypes), t));
			accessory.meshPathLowPoly = f[8].Split(',');
			accessory.meshPathMidPoly = f[9].Split(',');
			accessory.ownershipState = loadState("AccessoryState_" + accessory.ID, (OwnershipState)int.Parse(f[10]));
			accessories.Add(accessory);
		}
		accessories.Sort((a, b) => a.ID.CompareTo(b.ID));
	}

	// One product per line, top row first: name;cost (-1 until the store tells);currency
	// prefix;reward;additional reward;premium (1 or 0);store ID.
	private void loadIAPList()
	{
		foreach (string line in getFileData(DataFiles.IAP))
		{
			string[] f = line.Split(';');
			IAP iap = new IAP();
			iap.name = f[0];
			iap.cost = float.Parse(f[1], CultureInfo.InvariantCulture);
			iap.costCurrencyPrefix = f[2];
			iap.reward = int.Parse(f[3]);
			iap.additionalReward = int.Parse(f[4]);
			iap.isPremium = f[5] == "1";
			iap.storeID = f[6];
			iapList.Add(iap);
		}
	}

	// The utility lines of DataFiles.Powerups: name;cost;upgrade value.
	private void loadUtilities()
	{
		foreach (string line in getFileData(DataFiles.Powerups))
		{
			string[] f = line.Split(';');
			Utilities type;
			if (Enum.TryParse(f[0], out type))
			{
				utilities[(int)type].cost = int.Parse(f[1]);
				utilities[(int)type].upgradeValue = float.Parse(f[2], CultureInfo.InvariantCulture);
				utilities[(int)type].ownedCount = PlayerPrefs2.getInt("UtilityOwned_" + type);
			}
		}
	}

	private static OwnershipState loadState(string key, OwnershipState initial)
	{
		return PlayerPrefs2.hasKey(key) ? (OwnershipState)PlayerPrefs2.getInt(key) : initial;
	}

	private static void store(string key, int value)
	{
		PlayerPrefs2.setInt(key, value);
		PlayerPrefs2.save();
	}

	#region currencies and scores
	public int getUserStandardCurrency()
	{
		return standardCurrency;
	}

	/// <summary>
	/// Adds a change to the balance: negative to spend, positive to reward.
	/// </summary>
	public void updateUserStandardCurrency(int change)
	{
		standardCurrency += change;
		store("StandardCurrency", standardCurrency);
	}

	public int getUserPremiumCurrency()
	{
		return premiumCurrency;
	}

	public void updateUserPremiumCurrency(int change)
	{
		premiumCurrency += change;
		store("PremiumCurrency", premiumCurrency);
	}

	public int getUserHighScore()
	{
		return highScore;
	}

	/// <summary>
	/// Keeps the score if it beats the high score, and says whether it did.
	/// </summary>
	public bool updateUserHighScore(int score)
	{
		if (score <= highScore)
		{
			return false;
		}
		highScore = score;
		store("HighScore", highScore);
		return true;
	}

	public int getDefaultScoreMultiplier()
	{
		return scoreMultiplier;
	}

	/// <summary>
	/// One more on the score multiplier, up to its maximum; says whether it rose.
	/// </summary>
	public bool incrementDefaultScoreMultiplier()
	{
		if (scoreMultiplier >= defaultMaxScoreMultiplier)
		{
			return false;
		}
		scoreMultiplier++;
		store("ScoreMultiplier", scoreMultiplier);
		return true;
	}

	public int getDefaultMaxScoreMultiplier()
	{
		return defaultMaxScoreMultiplier;
	}
	#endregion

	#region flags
	public bool isFirstLaunch()
	{
		return firstLaunch;
	}

	public bool getHasStartedARunSinceLaunch()
	{
		return hasStartedARunSinceLaunch;
	}

	public void setHasStartedARunSinceLaunch()
	{
		hasStartedARunSinceLaunch = true;
	}

	public bool isTutorialEnabled()
	{
		return tutorialEnabled;
	}

	public IEnumerator toggleTutorialState(bool enable)
	{
		tutorialEnabled = enable;
		PlayerPrefs2.setBool("TutorialEnabled", enable);
		yield break;
	}

	public Quality getDeviceQualityLevel()
	{
		return deviceQuality;
	}
	#endregion

	#region characters and skins
	public int getCharactersCount()
	{
		return characters.Count;
	}

	public CharacterCharacter getCharacterCharacter(int characterID)
	{
		CharacterCharacter character = characters[characterID];
		character.costumes = getCharacterSkinFor(characterID).ToArray();
		return character;
	}

	public int getEquippedCharacterID()
	{
		return characters.Find(c => c.ownershipState == OwnershipState.Equipped).ID;
	}

	/// <summary>
	/// Buys or equips a character: the one equipped before stays owned, and a character with no
	/// skin chosen yet wears its first costume.
	/// </summary>
	public void updateEquippedCharacterCharacter(int characterID)
	{
		for (int i = 0; i < characters.Count; i++)
		{
			CharacterCharacter character = characters[i];
			if (character.ID == characterID)
			{
				character.ownershipState = OwnershipState.Equipped;
			}
			else if (character.ownershipState == OwnershipState.Equipped)
			{
				character.ownershipState = OwnershipState.Owned;
			}
			characters[i] = character;
			PlayerPrefs2.setInt("CharacterState_" + character.ID, (int)character.ownershipState);
		}
		if (getCurrentEquippedSkinFor(characterID).ID == -1)
		{
			updateEquippedCharacterSkin(getCharacterSkinFor(characterID)[0].ID);
		}
		PlayerPrefs2.save();
	}

	public CharacterSkin getCharacterSkin(int skinID)
	{
		return skins.Find(s => s.ID == skinID);
	}

	public List<CharacterSkin> getCharacterSkinFor(int characterID)
	{
		List<CharacterSkin> result = skins.FindAll(s => s.characterID == characterID);
		// The character's own skin is its first costume.
		result.Sort((a, b) => a.isCharacter != b.isCharacter ? (a.isCharacter ? -1 : 1) : a.ID.CompareTo(b.ID));
		return result;
	}

	/// <summary>
	/// The skin the character wears; ID -1 when none has been chosen for it.
	/// </summary>
	public CharacterSkin getCurrentEquippedSkinFor(int characterID)
	{
		int index = skins.FindIndex(s => s.characterID == characterID && s.ownershipState == OwnershipState.Equipped);
		if (index < 0)
		{
			CharacterSkin none = new CharacterSkin();
			none.ID = -1;
			none.characterID = characterID;
			return none;
		}
		return skins[index];
	}

	public CharacterSkin getCurrentCharacterSkin()
	{
		return getCurrentEquippedSkinFor(getEquippedCharacterID());
	}

	/// <summary>
	/// Buys or equips a skin; the character's skin worn before stays owned.
	/// </summary>
	public void updateEquippedCharacterSkin(int skinID)
	{
		int characterID = getCharacterSkin(skinID).characterID;
		for (int i = 0; i < skins.Count; i++)
		{
			CharacterSkin skin = skins[i];
			if (skin.ID == skinID)
			{
				skin.ownershipState = OwnershipState.Equipped;
			}
			else if (skin.characterID == characterID && skin.ownershipState == OwnershipState.Equipped)
			{
				skin.ownershipState = OwnershipState.Owned;
			}
			skins[i] = skin;
			PlayerPrefs2.setInt("SkinState_" + skin.ID, (int)skin.ownershipState);
		}
		PlayerPrefs2.save();
	}

	/// <summary>
	/// Puts the skin's texture on the in-game model.
	/// </summary>
	public void setCharacterTexture(CharacterSkin skin)
	{
		if (goCharacterModel != null)
		{
			goCharacterModel.GetComponent<Renderer>().material.mainTexture = (Texture2D)Resources.Load(getCharacterSkin(skin.ID).sTextureName, typeof(Texture2D));
		}
	}

	/// <summary>
	/// A new in-game model of the skin, wearing its texture and accessories.
	/// </summary>
	public GameObject instantiateCharacter(int skinID)
	{
		CharacterSkin skin = getCharacterSkin(skinID);
		goCharacterModel = (GameObject)Instantiate(Resources.Load("Characters/" + skin.eMesh, typeof(GameObject)));
		setCharacterTexture(skin);
		updateInGameCharacterAccessories();
		return goCharacterModel;
	}
	#endregion

	#region accessories
	public int getAccessoriesCount()
	{
		return accessories.Count;
	}

	public CharacterAccessory getCharacterAccessory(int accessoryID)
	{
		return accessories[accessoryID];
	}

	public List<CharacterAccessory> getCharacterAccessoriesViaSkinID(int skinID)
	{
		return accessories.FindAll(a => a.skinID == skinID);
	}

	/// <summary>
	/// Equips (buying it if need be) or unequips an accessory; it never goes back to not owned.
	/// </summary>
	public void updateAccessoryOwnershipState(int accessoryID, bool equip)
	{
		CharacterAccessory accessory = accessories[accessoryID];
		if (equip)
		{
			accessory.ownershipState = OwnershipState.Equipped;
		}
		else if (accessory.ownershipState == OwnershipState.Equipped)
		{
			accessory.ownershipState = OwnershipState.Owned;
		}
		accessories[accessoryID] = accessory;
		store("AccessoryState_" + accessoryID, (int)accessory.ownershipState);
	}

	/// <summary>
	/// Shows the equipped accessories of the worn skin on the in-game model and hides the others.
	/// </summary>
	public void updateInGameCharacterAccessories()
	{
		if (goCharacterModel == null)
		{
			return;
		}
		foreach (CharacterAccessory accessory in getCharacterAccessoriesViaSkinID(getCurrentCharacterSkin().ID))
		{
			foreach (string path in accessory.meshPathLowPoly)
			{
				goCharacterModel.transform.Find(path).gameObject.SetActive(accessory.ownershipState == OwnershipState.Equipped);
			}
		}
	}
	#endregion

	#region utilities
	public Utility getUtility(Utilities type)
	{
		return utilities[(int)type];
	}

	/// <summary>
	/// Adds a change to how many of the utility the player owns.
	/// </summary>
	public void updateUtilityOwnedCount(Utilities type, int change)
	{
		utilities[(int)type].ownedCount += change;
		store("UtilityOwned_" + type, utilities[(int)type].ownedCount);
	}
	#endregion

	#region IAP
	/// <summary>
	/// The list itself, not a copy: the store's prices are written into it.
	/// </summary>
	public List<IAP> getIAPList()
	{
		return iapList;
	}

	public bool didIAPDataDownloadAfterLaunch()
	{
		return isIAPDataDownloaded;
	}

	public void downloadIAPDataFromStore()
	{
		Store.Billing.requestProductData(iapList.ConvertAll(iap => iap.storeID).ToArray(), onProductDataReceived);
	}

	private void onProductDataReceived(Dictionary<string, Store.Product> products)
	{
		if (products == null)
		{
			return;
		}
		for (int i = 0; i < iapList.Count; i++)
		{
			Store.Product product;
			if (products.TryGetValue(iapList[i].storeID, out product))
			{
				IAP iap = iapList[i];
				iap.cost = product.price;
				iap.costCurrencyPrefix = product.currencyPrefix;
				iapList[i] = iap;
			}
		}
		isIAPDataDownloaded = true;
	}

	/// <summary>
	/// Asks the store to sell the product; only a paid purchase credits its reward and bonus.
	/// </summary>
	public void purchaseInAppSKU(string storeID)
	{
		Store.Billing.purchaseProduct(storeID, onPurchaseFinished);
	}

	private void onPurchaseFinished(string storeID, bool paid)
	{
		int index = iapList.FindIndex(iap => iap.storeID == storeID);
		if (!paid || index < 0)
		{
			AnalyticsController.LogEvent(AnalyticsEvents.IAPCancelled.ToString());
			return;
		}
		IAP product = iapList[index];
		if (product.isPremium)
		{
			updateUserPremiumCurrency(product.reward + product.additionalReward);
		}
		else
		{
			updateUserStandardCurrency(product.reward + product.additionalReward);
		}
		AnalyticsController.LogEvent(AnalyticsEvents.IAPSuccessful.ToString());
	}
	#endregion
}
