/*
 * Drives one expandable row in the achievement list. Start finds the row's child widgets and the
 * shared TasksScript, AchievementController and MenuScript, fills the row from the controller's
 * detail for itemIndex, then collapses it. initAchievementItem chooses between progress meter,
 * reward button and completion icon from the achievement state. Clicking the row toggles its size,
 * and TasksScript closes other rows and shifts the list around it. Claiming the reward goes
 * through the controller, refreshes the header currency and saves preferences.
 */
using UnityEngine;

public class AchievementButtonHandler : MonoBehaviour {
	
	private const int maxHeight = 24;
	private const int minHeight = 14;
	
	/// <summary>
	/// Index into AchievementController; Start reads it, so it must be set before Start runs.
	/// </summary>
	public int itemIndex = -1;
	/// <summary>
	/// Set at the end of Start; until then the widget references are null, so initAchievementItem
	/// returns early.
	/// </summary>
	private bool bItemInstantiated = false;
	private bool itemMaximized;
	
	private GameObject group1;
	private GameObject group2;
	private UISprite uisBackground;
	private UILabel uilTitle;
	private UILabel uilDescription;
	private GameObject goProgressMeter;
	private Transform tProgressMeter;
	private GameObject rewardButton;
	private UISprite uisCompleteIcon;

	private UILabel uilReward;
	private UISprite[] uisRewardIcons;
	
	private TasksScript hTasksScript;
	private AchievementController hAchievementController;
	private MenuScript hMenuScript;
	
	void Start() {
		hTasksScript = GameObject.Find("GUIGroup/MenuGroup/Tasks").GetComponent<TasksScript>();
		hAchievementController = GameObject.Find("Player").GetComponent<AchievementController>();
		hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
	
		group1 = transform.Find("Group_01").gameObject;
		group2 = transform.Find("Group_02").gameObject;
		
		uisBackground =  group1.transform.Find("Background/Background_Item").GetComponent<UISprite>();
		uilTitle = group1.transform.Find("Text_Title").GetComponent<UILabel>();
		uilDescription = group2.transform.Find("Text_Description").GetComponent<UILabel>();
		uisCompleteIcon = group1.transform.Find("Icon_Complete").GetComponent<UISprite>();
		uisCompleteIcon.enabled = false;
		
		goProgressMeter = group1.transform.Find("ProgressMeter").gameObject;
		tProgressMeter = goProgressMeter.transform.Find("Foreground");
		
		rewardButton = group1.transform.Find("Button_Reward").gameObject;
		UIEventListener.Get(rewardButton).onClick += handleRewardButton;
		
		uilReward = rewardButton.transform.Find("Text_Reward").GetComponent<UILabel>();
		uisRewardIcons = new UISprite[2];
		uisRewardIcons[0] = rewardButton.transform.Find("Icon_Coin").GetComponent<UISprite>();
		uisRewardIcons[1] = rewardButton.transform.Find("Icon_Marble").GetComponent<UISprite>();
		
		bItemInstantiated = true;
		
		initAchievementItem(hAchievementController.getAchievementDetail(itemIndex));

		// Set to true first so the equal-state guard in maximizeAchievementItem does not skip the
		// call, which forces the collapsed height and hides group2 on start.
		itemMaximized = true;
		maximizeAchievementItem(false);
	}
	
	public void initAchievementItem(AchievementDetail achievement) {
		if(!bItemInstantiated) {
			return;
		}
		
		uilTitle.text = achievement.title;
		uilDescription.text = achievement.description;

		uilReward.text = hMenuScript.parseCurrencyToString(achievement.reward.amount);
			
		
		// Icon 0 is the coin and icon 1 the marble; a premium reward shows only the marble.
		if(achievement.reward.premiumCurrencyReward) {
			uisRewardIcons[0].enabled = false;
			uisRewardIcons[1].enabled = true;
		} else {
			uisRewardIcons[0].enabled = true;
			uisRewardIcons[1].enabled = false;
		}
		
		// A state other than these three leaves the widgets as they were.
		if(achievement.state == AchievementState.Active) {
			tProgressMeter.localScale = new Vector3( computeAchievementProgress(achievement.currentProgress, achievement.totalCount), 1, 1 );
			NGUITools.SetActive(goProgressMeter, true);
			NGUITools.SetActive(rewardButton, false);
			uisCompleteIcon.enabled = false;
		}
		else if(achievement.state == AchievementState.Completed) {
			NGUITools.SetActive(goProgressMeter, false);
			NGUITools.SetActive(rewardButton, true);
			uisCompleteIcon.enabled = false;
		}
		else if(achievement.state == AchievementState.RewardCollected) {
			NGUITools.SetActive(goProgressMeter, false);
			NGUITools.SetActive(rewardButton, false);
			uisCompleteIcon.enabled = true;
		}
	}
	
	void OnClick() {
		maximizeAchievementItem(!itemMaximized);
	}
	
	public void maximizeAchievementItem(bool state) {
		// A call with the current state returns early, so TasksScript is not asked to shift the
		// list twice.
		if(itemMaximized == state) {
			return;
		}
		
		if(state == true) {
			hTasksScript.closeAllAchievementItems();
			uisBackground.height = maxHeight;
		}
		else {
			uisBackground.height = minHeight;
		}
		
		itemMaximized = state;
		NGUITools.SetActive(group2, state);
		// The new state and this row's index go to TasksScript so it can move the rows around this
		// one.
		hTasksScript.shiftAchievementItemsVertically(state, itemIndex);
	}
	
	/// <summary>
	/// Hides the meter and button directly instead of re-reading the achievement, then saves so the
	/// collected reward persists.
	/// </summary>
	private void handleRewardButton(GameObject button) {
		hAchievementController.rewardAchivementCompletion(itemIndex);
		hTasksScript.updateCurrencyOnHeader();
		NGUITools.SetActive(goProgressMeter, false);
		NGUITools.SetActive(rewardButton, false);
		uisCompleteIcon.enabled = true;
		PlayerPrefs2.save();
	}
	
	/// <summary>
	/// Returns the meter's X scale, capped at 1: current 3 of 4 gives 0.75, and 5 of 4 gives 1.
	/// With totalSteps 0 and current 0 or more, the first branch returns 1 and no division happens.
	/// </summary>
	private float computeAchievementProgress(int current, int totalSteps ) {
		float fProgression = 0.0f;
		
		if ( current >= totalSteps )
			fProgression = 1.0f;
		else
			fProgression = (float) current / totalSteps;

		return fProgression;
	}
}
