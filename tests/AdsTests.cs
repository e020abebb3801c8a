/*
 * Tests the game's ads by driving a Session with text commands (wait, click, swipe, show) and
 * checking the output Run returns, or the controllers reached through Session.Find. Billboard ads
 * come from the ads file in the Servers folder. Their impression counts are kept in PlayerPrefs2
 * across a restart and stop a record once it reaches its maximum. The AdMob interstitial's pacing
 * and the Flurry events of a run are read from the output.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class AdsTests
{
	/// <summary>
	/// Sums the stored impression counts of all ad records. With iTotalAdRecords of 3 it adds the
	/// keys Ad_RecImp_0_0, Ad_RecImp_0_1 and Ad_RecImp_0_2.
	/// </summary>
	static int Impressions()
	{
		return Enumerable.Range(0, AdsController.iTotalAdRecords).Sum(i => PlayerPrefs2.getInt("Ad_RecImp_0_" + i));
	}

	// The ads are fetched while the game waits in its menus, then a run of Easy tiles turns right
	// onto the billboards' street.
	static string RunPastBillboards(Session game)
	{
		return game.Run("wait 4", "click MainMenu/Buttons/Button_Play", "wait 11.5", "swipe right", "wait 2", "show AdBillboard(Clone)");
	}

	[Fact]
	public void ABillboardShowsAnAdFromTheServerAndItsImpressionsAreKeptAfterARestart()
	{
		Session game = Session.AtMainMenu(0);
		Assert.Contains("[Ad_", RunPastBillboards(game));
		// The second pass after the restart must exactly double this total. The stored counts must
		// survive the restart, and the second pass must add as many impressions as the first.
		int impressions = Impressions();
		Assert.True(impressions > 0);

		game.Restart();
		game.Run("wait 10.5");
		RunPastBillboards(game);
		Assert.Equal(2 * impressions, Impressions());
	}

	[Fact]
	public void ARecordAtItsMaximumImpressionsIsNoLongerShown()
	{
		Session game = Session.AtMainMenu(0);
		game.Run("wait 4");
		AdsController hAdsController = Session.Find<AdsController>("Controllers");
		// Record 1 takes three increments before the call reports true, at its maximum. After
		// that, getInGameAd must pick only record 2, and this is checked over ten picks.
		Assert.False(hAdsController.incrementInGameAdImpressions(1));
		Assert.False(hAdsController.incrementInGameAdImpressions(1));
		Assert.True(hAdsController.incrementInGameAdImpressions(1));
		Assert.All(Enumerable.Range(0, 10), i => Assert.Equal(2, hAdsController.getInGameAd().ID));
		// Record 2 then gets the same three increments, after which no ad may be available and the
		// billboards must stay blank.
		hAdsController.incrementInGameAdImpressions(2);
		hAdsController.incrementInGameAdImpressions(2);
		hAdsController.incrementInGameAdImpressions(2);
		Assert.False(hAdsController.isInGameAdsAvailable());
		Assert.DoesNotContain("[Ad_", RunPastBillboards(game));
	}

	[Fact]
	public void RecordsOfAnotherTypeLeaveTheBillboardsBlank()
	{
		// Swaps the served ads file for a single record and writes the original text back in
		// finally, so later tests still read the real file even if this one fails.
		string file = Path.Combine(AppContext.BaseDirectory, "Servers", "ads.txt");
		string ads = File.ReadAllText(file);
		File.WriteAllText(file, "1,1,3,1,http://ads.example/click/1,0");
		try
		{
			Session game = Session.AtMainMenu(0);
			Assert.DoesNotContain("[Ad_", RunPastBillboards(game));
		}
		finally
		{
			File.WriteAllText(file, ads);
		}
	}

	/// <summary>
	/// Each pass plays one short run: start, 3 s of play, skip the revive, then both game-over
	/// screens back to the main menu. The outputs are joined in order.
	/// </summary>
	static string Runs(Session game, int count)
	{
		string output = "";
		for (int i = 0; i < count; i++)
		{
			output += game.Run("click MainMenu/Buttons/Button_Play", "wait 3", "click Revive/Button_Skip", "click GameOverMenu_0/Button_Next", "click GameOverMenu_1/Button_MainMenu");
		}
		return output;
	}

	[Fact]
	public void AnInterstitialShowsAfterEnoughRunsAndTimeButNotOnAFirstLaunch()
	{
		// The first session must show no interstitial even after 180 s and seven runs.
		Session game = Session.AtMainMenu(1);
		game.Run("wait 180");
		Assert.DoesNotContain("AdMob: interstitial", Runs(game, 7));

		game.Restart();
		game.Run("wait 190");
		// Each run's output is kept apart, so the test can tell that the interstitial comes after
		// the third run and comes once in seven.
		string[] runs = Enumerable.Range(0, 7).Select(i => Runs(game, 1)).ToArray();
		Assert.DoesNotContain("AdMob: interstitial", string.Concat(runs.Take(3)));
		Assert.Equal(1, runs.Count(output => output.Contains("AdMob: interstitial shown")));
	}

	[Fact]
	public void ARunLogsItsLandmarkTimeSpawnedTilesAndCollisions()
	{
		Session game = Session.AtMainMenu(0);
		string run = game.Run("click MainMenu/Buttons/Button_Play", "wait 11.5", "swipe right", "wait 8.86", "swipe right", "wait 30", "click Revive/Button_Skip");
		Assert.Contains("Flurry: event LandmarkStart {Landmark Type=ShahiFort}", run);
		Assert.True(run.IndexOf("Flurry: end LandmarkTime") > run.IndexOf("Flurry: event LandmarkTime {Landmark Type=ShahiFort} (timed)"));
		Assert.Contains("Flurry: event PatchSpawn {PatchesSpawned=4,4}", run);

		// The next run uses pattern 1, which must bring a road-divider collision within its first
		// 3 seconds.
		Session.Find<ElementsGenerator>("Controllers").obstaclePatternIndex = 1;
		Assert.Contains("Flurry: event CollisionRoadDivider", game.Run("click GameOverMenu_0/Button_Next", "click GameOverMenu_1/Button_Play", "wait 3"));
	}
}
