/*
 * Drives the skip button on one row of the missions list. A tap is acted on only while the
 * challenges menu is open and no skip is running for this row. If the player has enough standard
 * currency, the mission is marked complete, the current skip cost is charged and then
 * recalculated, and the skip is logged. If not, the IAP menu opens with that cost. The coroutine
 * is a state machine that advances at most one step per fixed update. It slides the row out,
 * refreshes its text and slides it back in. It then grows the progress bar and may animate the
 * multipliers. Finally it resets the meter and saves. MissionSkipState is shared with OnClick and
 * blocks taps while it is nonzero.
 */
using UnityEngine;
using System.Collections;

public class MissionsButtonHandler : MonoBehaviour {

	public int missionIndex;

	/// <summary>
	/// 0 means idle; 1 to 10 are coroutine steps, with 10 being the exit step.
	/// </summary>
	private int MissionSkipState;
	private bool multiplierIncremented;

	private UILabel uilSkipCost;
	private Transform tMissionProgressBar;
	private UILabel uilCurrentMultiplier;
	private UILabel uilNextMultiplier;

	private MenuScript hMenuScript;
	private MissionsController hMissionsController;
	private GameController hGameController;
	private ChallengesScript hChallengesScript;
	private SoundController hSoundController;

	private void Start ()
	{
		this.hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
		this.hMissionsController = GameObject.Find("Player").GetComponent<MissionsController>();
		this.hGameController = GameObject.Find("Player").GetComponent<GameController>();
		this.hChallengesScript = GameObject.Find("GUIGroup/MenuGroup/Challenges").GetComponent<ChallengesScript>();
		this.hSoundController = GameObject.Find("SoundManager").GetComponent<SoundController>();

		this.tMissionProgressBar = GameObject.Find("GUIGroup/MenuGroup/Challenges/Missions/ProgressMeter/MeterBar").transform;
		this.uilCurrentMultiplier = GameObject.Find("GUIGroup/MenuGroup/Challenges/Missions/ProgressMeter/Multiplier_Current/Label").GetComponent<UILabel>();
		this.uilNextMultiplier = GameObject.Find("GUIGroup/MenuGroup/Challenges/Missions/ProgressMeter/Multiplier_Next/Label").GetComponent<UILabel>();
		// The skip-cost label sits under this row, while the meter objects are shared by the whole
		// missions screen.
		this.uilSkipCost = this.transform.Find ("Button_Skip/SkipCost").GetComponent<UILabel>();
		this.uilSkipCost.text = this.hMissionsController.getMissionSkipCost().ToString();

		this.Init();
	}

	private void Init()
	{
		this.MissionSkipState = 0;
		this.multiplierIncremented = false;
	}

	void OnClick()
	{
		// A tap while this row's skip is still animating is not a second skip.
		if(this.hMenuScript.getCurrentMenu() != Menus.ChallengesMenu || this.MissionSkipState != 0) return;

		if(this.hGameController.getUserStandardCurrency() >= this.hMissionsController.getMissionSkipCost())
		{
			// The result says whether completing the mission raised the multiplier, which decides
			// later whether the coroutine plays the multiplier animation.
			this.multiplierIncremented = this.hMissionsController.markMissionComplete(this.missionIndex);
			// StartCoroutine runs the routine up to its first yield, so MissionSkipState becomes 1
			// before this method returns and a second tap is rejected at once.
			this.StartCoroutine("skipMissionRoutine", this.multiplierIncremented);

			// The cost is read again before updateMissionSkipCost recalculates it, so the player
			// pays the price that was shown.
			this.hGameController.updateUserStandardCurrency(-this.hMissionsController.getMissionSkipCost());
			this.hMissionsController.updateMissionSkipCost();
			AnalyticsController.LogEvent(AnalyticsEvents.MissionSkip.ToString());
		}
		else
		{
			this.hMenuScript.ShowIAPMenu(this.hMissionsController.getMissionSkipCost(), false);
		}

		this.hSoundController.playGUISound(GUISounds.ButtonTap);
	}


	
	private IEnumerator skipMissionRoutine(bool multiplierIncremented)
	{
		// update meter bar size and animate multiplier text
		float progressPercentage = this.hMissionsController.getMissionProgressPercentage();
		if(progressPercentage == 0) progressPercentage = 1;	// if we have reached the maxScoreMultiplier mid-way, it will cause meter bar to look weird

		// The state is set before the first yield so the skip is marked as running immediately.
		this.MissionSkipState = 1;
		while(true)
		{
			// Waiting a fixed update on every pass keeps the steps from all running in one frame.
			yield return new WaitForFixedUpdate();

			if(this.MissionSkipState == 1)
			{
				// slide out first mission
				this.GetComponent<Animation>().enabled = true;
				this.GetComponent<Animation>().Play("MissionSlideOut");

				this.MissionSkipState = 2;
			}
			else

			// setup missions list and slide in new mission
			if(this.MissionSkipState == 2)
			{
				// wait till missionSlideOut animation is done playing
				if(!this.GetComponent<Animation>().IsPlaying("MissionSlideOut"))
				{
					this.hChallengesScript.updateMissionDescription(this.missionIndex); 	// update mission description and limit

					this.MissionSkipState = 3;
				}
			}
			else if(this.MissionSkipState == 3)
			{
				// animate missionSlideIn
				this.GetComponent<Animation>().Play("MissionSlideIn");

				this.MissionSkipState = 4;
			}
			else if(this.MissionSkipState == 4)
			{
				// wait till missionSlideIn animation is done playing
				if(!this.GetComponent<Animation>().IsPlaying("MissionSlideIn"))
				{
					this.MissionSkipState = 5;
				}
			}
			else

			// animate the mission meter bar here
			if(this.MissionSkipState == 5)
			{
				// If the default multiplier is already at its maximum, the bar is left unchanged
				// and the routine jumps straight to exit.
				if(this.hGameController.getDefaultScoreMultiplier() >= this.hGameController.getDefaultMaxScoreMultiplier())
				{
					this.MissionSkipState = 10;
					continue;
				}

				// Lerp moves the bar part of the way to its target on each pass. For example, with
				// a scale of 0.5, a target of 1 and a deltaTime of 0.02, the factor is 0.16 and
				// the new scale is 0.58. The bar snaps to the target once the gap is 0.05 or less,
				// and it also snaps at once if the target is below the current scale.
				this.tMissionProgressBar.localScale = new Vector3(Mathf.Lerp(this.tMissionProgressBar.localScale.x, progressPercentage, Time.deltaTime*8), 1, 1);
				if(progressPercentage - this.tMissionProgressBar.localScale.x <= 0.05f)
				{
					this.tMissionProgressBar.localScale = new Vector3(progressPercentage, 1, 1);
					this.MissionSkipState = 6;
				}
			}
			else if(this.MissionSkipState == 6)
			{
				// The multiplier animation plays only when markMissionComplete reported an
				// increment.
				if(multiplierIncremented)
				{
					this.MissionSkipState = 7;
				}
				else
				{
					this.MissionSkipState = 10;
				}
			}
			// animatate multiplier meter
			else if(this.MissionSkipState == 7)
			{
				this.uilCurrentMultiplier.transform.parent.GetComponent<Animation>().Play();
				this.uilNextMultiplier.transform.parent.GetComponent<Animation>().Play();

				this.MissionSkipState = 8;
			}
			else if(this.MissionSkipState == 8)
			{
				// Both labels fade by deltaTime*10 alpha per pass. Only the current label's
				// animation decides when this step ends.
				this.uilCurrentMultiplier.color = new Color(255, 255, 255, this.uilCurrentMultiplier.color.a-Time.deltaTime*10);
				this.uilNextMultiplier.color = new Color(255, 255, 255, this.uilNextMultiplier.color.a-Time.deltaTime*10);

				if(!this.uilCurrentMultiplier.transform.parent.GetComponent<Animation>().isPlaying)
				{
					this.MissionSkipState = 9;
				}
			}
			// reset meter values
			else if(this.MissionSkipState == 9)
			{
				// The multiplier values are refreshed first. The bar is then emptied, and the
				// animations, colours and scales set during the multiplier steps are restored.
				this.hChallengesScript.resetMultiplierValues();	// update multiplier values
				this.tMissionProgressBar.localScale = new Vector3(0, 1, 1);

				this.uilCurrentMultiplier.transform.parent.GetComponent<Animation>().Stop();
				this.uilNextMultiplier.transform.parent.GetComponent<Animation>().Stop();
				this.uilCurrentMultiplier.color = Color.white;
				this.uilNextMultiplier.color = Color.white;
				this.uilCurrentMultiplier.transform.parent.transform.localScale = new Vector3(1,1,1);
				this.uilNextMultiplier.transform.parent.transform.localScale = new Vector3(1,1,1);

				this.MissionSkipState = 10;
			}
			else

			// exit the coroutine
			if(this.MissionSkipState == 10)
			{
				// Turning the row's Animation off and saving preferences happen only on this exit
				// step.
				this.GetComponent<Animation>().enabled = false;
				PlayerPrefs2.save();
				break;
			}
		}

		// Returning to 0 lets OnClick accept taps again.
		this.MissionSkipState = 0;	// reset missionSkipState
		this.StopCoroutine("skipMissionRoutine");
	}

	public void updateMissionSkipCost(int cost)
	{
		// Updates only this row's label; the cost itself is held by MissionsController.
		this.uilSkipCost.text = cost.ToString();
	}

	public void realignMissionObjects()
	{
		// Puts the row back at the origin of its parent.
		this.transform.localPosition = new Vector3(0, 0, 0);
	}
}
