using System;
using System.Collections.Generic;
using UI2DSpritesPack;
using UnityEngine;

/// <summary>
/// Pairs a social action with its currency reward; one entry is built for each parsed pair of rows.
/// </summary>
public struct SocialReward
{
	public SocialRewards type;
	public Reward reward;
	
	public SocialReward(SocialRewards theType, int theAmount, bool isPremiumCurrency ){
		type = theType;
		reward = new Reward();
		reward.amount = theAmount;
		reward.premiumCurrencyReward = isPremiumCurrency;
	}
};

/// <summary>
/// Rewards the player for social actions such as connecting to Facebook.
/// </summary>
public class SocialRewardsController : MonoBehaviour
{
	private const string isFacebookLoginRewardedKey = "isFacebookLoginRewarded";

	public GameObject playerGameObject;
	
	// <<<<<<<<<<<<<<DATA MEMBER LIST>>>>>>>>>>>>>>>>>>>
	private List <SocialReward> socialRewardsList;
	private GameController hGameController;
	private MenuScript hMenuScript;
	
	/// <summary>
	/// Feed the data rows from the file into our list, reading an amount
	/// and a premium currency flag for each reward.
	/// </summary>
	void Start()
	{
		hGameController = playerGameObject.GetComponent<GameController>();
		hMenuScript = gameObject.GetComponent<MenuScript>();
		
		string [] tempFile = hGameController.getFileData(DataFiles.SocialRewards);
		socialRewardsList = new List<SocialReward>();
		
		// An empty file leaves socialRewardsList empty.
		if(tempFile.Length <= 0){
			ProdDebug.Log("Social Rewards List not found", LogMode.Distro);
			return;
		}
		
		int i=0;
		int typeIndex = 0;
		while(i < tempFile.Length){
			try{
				// Any row that contains a slash anywhere is treated as a comment and skipped.
				if(tempFile[i].Contains("/")){ //commenting row detection
					i++;
					continue;
				}
				// Rewards are read as pairs of rows, an amount followed by a flag where 1 means
				// premium and any other number means standard. The n-th pair maps to the n-th
				// SocialRewards value, so the file order must follow the enum order.
				int rewardAmount = int.Parse(tempFile[i]);
				i++;

				bool isPremiumCurrency = (1 == int.Parse(tempFile[i]));
				i++;
				
				SocialReward socialReward = new SocialReward((SocialRewards)typeIndex, rewardAmount, isPremiumCurrency);
				typeIndex++;
				
				socialRewardsList.Add(socialReward);		
			}
			catch(Exception e){
				ProdDebug.Log(e.Message, LogMode.Distro);
				ProdDebug.Log("Social Rewards parse error", LogMode.Distro);
				break;
			}
		}
	}

	/// <summary>
	/// True if the facebook login successful message has been displayed to the player
	/// </summary>
	/// <returns><c>true</c>, if facebook login rewarded was ised, <c>false</c> otherwise.</returns>
	public bool isFacebookLoginRewarded(){
		ProdDebug.Log("isFacebookLoginRewarded: " + PlayerPrefs2.getBool(isFacebookLoginRewardedKey), LogMode.Prod);
		return PlayerPrefs2.getBool(isFacebookLoginRewardedKey);
	}
	
	/// <summary>
	/// The social reward for this. Checks firstly if this reward has already been awarded, using a Player preference.
	/// If not, rewards the player and returns true.
	/// </summary>
	/// <returns><c>true</c>, if facebook login was rewarded, <c>false</c> otherwise.</returns>
	public bool rewardFacebookLogin(){
		
		ProdDebug.Log ("Facebook Reward Called", LogMode.Prod);
		
		if(!isFacebookLoginRewarded()){
			//We don't want to call this twice.
			addSocialReward(socialRewardsList[(int)SocialRewards.FacebookLogin]);
			// The flag is written only after the currency is added, and it is what blocks a second
			// payout.
			PlayerPrefs2.setBool(isFacebookLoginRewardedKey, true);
			Reward reward = socialRewardsList[(int)SocialRewards.FacebookLogin].reward;
			hMenuScript.showMessagePopup(hMenuScript.parseCurrencyToString(reward.amount) + (reward.premiumCurrencyReward ? " Marbles" : " Coins") + " Rewarded!");
			ProdDebug.Log ("Facebook Reward Awarded!", LogMode.Prod);
			AnalyticsController.LogEvent(AnalyticsEvents.FacebookConnectRewarded.ToString());
			return true;
		}
		
		ProdDebug.Log ("Facebook Reward already awarded.", LogMode.Prod);
		return false;
	}
	
	public void addSocialReward(SocialReward theReward){
		// The flag read from the file decides which balance receives the amount.
		if(theReward.reward.premiumCurrencyReward){
			hGameController.updateUserPremiumCurrency(theReward.reward.amount);
		}else{
			hGameController.updateUserStandardCurrency(theReward.reward.amount);
		}
	}
}
