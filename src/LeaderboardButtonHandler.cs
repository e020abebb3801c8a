/*
 * Forwards clicks to the LeaderboardScript two levels up the hierarchy, tagged with this button's
 * kind; the Google Play button also swaps its sprite on start.
 */
using UnityEngine;

public class LeaderboardButtonHandler : MonoBehaviour {
	
	public enum LeaderboardButtons {
		GooglePlay=0,
		FacebookLogin,
		FacebookPost
	};
	
	private LeaderboardScript hLeaderboardScript;
	private TasksScript hTasksScript;
	
	public LeaderboardButtons leaderboardButton;
	
	void Start() {
		hLeaderboardScript = transform.parent.parent.GetComponent<LeaderboardScript>();
		
		if(leaderboardButton == LeaderboardButtons.GooglePlay) {
			GetComponent<UISprite>().spriteName = "googleplay";
		}
	}
	
	void OnClick() {
		hLeaderboardScript.handlerLeaderboardButtons(leaderboardButton);
	}
	
}
