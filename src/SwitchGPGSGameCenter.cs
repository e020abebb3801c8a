using UnityEngine;

using Prime31;


public class SwitchGPGSGameCenter : MonoBehaviour {
	
	public static void signIn(bool silentAuthenticate)
	{
		// The silent path tries to sign in without a prompt; the other path runs the interactive
		// sign-in.
		if(silentAuthenticate)
			PlayGameServices.attemptSilentAuthentication();
		else
			PlayGameServices.authenticate();	
	}

    public static bool isSignedIn()
    {
		return PlayGameServices.isSignedIn();
    }


	//used for android list only
	public static void showLeaderboard(string leaderboardID)
	{
		PlayGameServices.showLeaderboard(leaderboardID);
	}
	
	//used for android list only
	public static void submitScore( string leaderboardID, int scoreToSubmit )
	{
			PlayGameServices.submitScore( leaderboardID, scoreToSubmit, string.Empty );
	}
	
	
	
	
	
	//used for android list only
	public static void unlockAchievement( string achievementID, bool announceOnUI)
	{
		PlayGameServices.unlockAchievement(achievementID, announceOnUI);
	}
	
	
	//ONLY GOOGLE PLAY WILL LEVERAGE 2nd and 3rd parameters (its all incremental API)
	public static void incrementAchievement( string achievementID, int currentSteps, int previousSteps, int totalStepsOnlyForGameCenter)
	{
		// The plugin takes a step delta, not a total, e.g. current 7 and previous 4 add 3 steps;
		// zero or a negative difference is passed on unchanged.
		int incrementedSteps = currentSteps - previousSteps;
		PlayGameServices.incrementAchievement(achievementID, incrementedSteps);
	}
}
