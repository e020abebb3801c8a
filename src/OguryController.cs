/*
 * Decides when an interstitial ad may be shown and hands the showing to AdMobController, keeping
 * all state in static fields shared by every caller. Init must run first, because ShowAdd and
 * areAdShowingConditionsMet both dereference the controllers it looks up. ShowAdd does not reset
 * the run count or time stamp. Callers update them after an ad through setLastAdShowTimeStamp and
 * setRunSessionsCount, and call incrementRunSessionsCount for each run.
 */
#pragma warning disable

using UnityEngine;

public class OguryController : MonoBehaviour {
    private const bool TEST_MODE = false;
    private const float minimumTimeIntervalBetweenAds = 180f;
	private const int minimumRunSessionsBetweenAds = 3;
	private const int maximumRunSessionsBetweenAds = 5;
	private static int runSessionsSinceLastAdShown;
	private static float timeStampAtLastAdShown = 0;
	private static GameController hGameController;
	private static AdMobController hAdMobController;

	
	public static void Init () {
		hGameController = GameObject.Find("Player").GetComponent<GameController>();
		hAdMobController = GameObject.Find("Controllers").GetComponent<AdMobController>();
		runSessionsSinceLastAdShown = 0;
		if(!Application.isEditor)
		{
		}
	}

	// Display an Ad
	public static void ShowAdd()
	{
		hAdMobController.showInterstitial();
		if(!Application.isEditor)
		{
		}
	}
	
	
	public static bool areAdShowingConditionsMet()
	{
		// Integer Random.Range excludes its upper bound, so the +1 draws 3, 4 or 5 anew on each
		// call. With the strict comparison below, a draw of 3 needs at least 4 runs.
		int randomRunSessionsToWaitForAdLoad = Random.Range(minimumRunSessionsBetweenAds, maximumRunSessionsBetweenAds+1);
		float timeElapsedSinceLastAdLoad = (Time.time - timeStampAtLastAdShown);
		
		bool runSessionsLastAdLoadConditionMet = runSessionsSinceLastAdShown>randomRunSessionsToWaitForAdLoad;
		bool timeLastAdLoadConditionMet = timeElapsedSinceLastAdLoad>minimumTimeIntervalBetweenAds;
		bool isFirstLaunchConditionMet = !hGameController.isFirstLaunch();
		bool hasStartedARunSinceLaunch = hGameController.getHasStartedARunSinceLaunch();
		// All four conditions must hold: enough runs, more than 180 seconds since the last ad
		// was shown, not the first launch, and a run started since launch.
		return (runSessionsLastAdLoadConditionMet)&&(timeLastAdLoadConditionMet)&&isFirstLaunchConditionMet&&hasStartedARunSinceLaunch;
	}
	
	public static void setLastAdShowTimeStamp(float givenTime)
	{
		timeStampAtLastAdShown = givenTime;
	}
	
	public static void setRunSessionsCount(int givenCount)
	{
		runSessionsSinceLastAdShown = givenCount;
	}
	
	public static void incrementRunSessionsCount()
	{
		runSessionsSinceLastAdShown++;
	}
}
