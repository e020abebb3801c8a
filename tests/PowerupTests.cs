/*
 * Exercises the PowerupController through HUD text, scene objects and direct calls. The tests
 * cover timed powerups such as the magnet and flight, score doubling, HUD utilities,
 * daily-challenge pieces and the single collectable that the ElementsGenerator lays out. Powerups
 * are mostly switched on with activatePowerup rather than picked up. The game is then moved on
 * with waits and right swipes, and its state is read back. Some tests restart to check what was
 * stored. The last test edits the generator's private frequency table to force which collectable
 * type is picked.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PowerupTests
{
	static PowerupController Powerups()
	{
		return Session.Find<PowerupController>("Player");
	}

	static HUDController HUD()
	{
		return Session.Find<HUDController>("GUIGroup/HUDGroup");
	}

	// Runs on in the right lane, which takes every turn of the route.
	static string KeepRight(Session game, int halfSeconds)
	{
		// Each step is a right swipe followed by 0.36 s, so n steps take about 0.36·n s (11 steps
		// ≈ 4 s). The output of all steps is joined into one string.
		return string.Concat(Enumerable.Range(0, halfSeconds).Select(i => game.Run("swipe right", "wait 0.36")));
	}

	[Fact]
	public void MagnetismDrawsCoinsInAndItsTimeOnTheHUDRunsOut()
	{
		Session game = Session.AtMainMenu(0);
		game.Run("click MainMenu/Buttons/Button_Play", "swipe right", "wait 3");
		// The run coin count is 0 before the magnet starts, so any coins counted later came while
		// it was on.
		Assert.Equal(0, HUD().getCurrentRunCurrency());
		Powerups().activatePowerup(global::Powerups.Magnetism);
		// A short wait lets the HUD update before its text is read.
		Assert.Contains("Powerup: \"Magnetism 100%\"", game.Run("wait 0.02", "show HUDGroup/Panel/Powerup"));
		game.Run("wait 5");
		Assert.True(HUD().getCurrentRunCurrency() > 2);
		// About 5 + 11 × 0.36 ≈ 9 s after activation, the unupgraded magnet has ended and the HUD
		// line is empty.
		KeepRight(game, 11);
		Assert.Contains("Powerup: \"\"", game.Run("show HUDGroup/Panel/Powerup"));
		Assert.False(Powerups().isPowerupActive(global::Powerups.Magnetism));
	}

	[Fact]
	public void MultiplierDoublerDoublesTheScoreAndRickshawRiderCarriesThroughObstaclesAtTheEasiestPatterns()
	{
		Session game = Session.AtMainMenu(1);
		game.Run("click MainMenu/Buttons/Button_Play", "wait 0.5");
		float before = HUD().getCurrentRunAccumulatedScore();
		game.Run("wait 0.5");
		// The score gained in 0.5 s with no powerups is the baseline. With the doubler on, the
		// same wait must add 1.9 to 2.1 times as much.
		float plain = HUD().getCurrentRunAccumulatedScore() - before;
		Powerups().activatePowerup(global::Powerups.MultiplierDoubler);
		Powerups().activatePowerup(global::Powerups.RickshawRider);
		before = HUD().getCurrentRunAccumulatedScore();
		game.Run("wait 0.5");
		Assert.InRange(HUD().getCurrentRunAccumulatedScore() - before, plain * 1.9f, plain * 2.1f);
		// The difficulty is at 0, so the easiest patterns are in use.
		Assert.Equal(0, Session.Find<ElementsGenerator>("Controllers").getDifficultyPercentage());
		// In RunTests the same start reaches the revive screen within 3 s. Here the rider keeps
		// every menu hidden and carries the player past z 30.
		game.Run("wait 3");
		Assert.Equal(MenuEnum.HIDDEN_NONE, Session.Find<MenuScript>("GUIGroup/MenuGroup").getCurrentMenu());
		Assert.True(GameObject.Find("Player").transform.position.z > 30);
	}

	[Fact]
	public void ChickenAwayFliesWithTheHenOverCoinsInTheAirThenLandsAndVermicelliPlaysItsEffect()
	{
		Session game = Session.AtMainMenu(0);
		game.Run("click MainMenu/Buttons/Button_Play", "wait 0.5");
		Powerups().activatePowerup(global::Powerups.ChickenAway);
		Powerups().activatePowerup(global::Powerups.Vermicelli);
		game.Run("wait 2");
		// After 2 s the character group flies at flightHeight, to one decimal place, and the hen
		// is above y 10.
		Assert.Equal(PowerupController.flightHeight, GameObject.Find("Player/CharacterGroup").transform.localPosition.y, 1);
		Assert.True(GameObject.Find("Player/Hen").transform.localPosition.y > 10);
		// Coins placed above y 14 show that coins were laid out in the air for the flight.
		Assert.Contains(GameObject.Find("/ElementsGroup").transform.Cast<Transform>(), c => c.name == "Coin(Clone)" && c.position.y > 14);
		Assert.Contains("ParticalLoopStart", GameObject.Find("Vermicelli/Loop1/Visual").GetComponent<Animation>().played);

		// By 11 s the flight is over, the character is back at height 0 and more than 3 coins were
		// gathered.
		game.Run("wait 9");
		Assert.False(Powerups().isPowerupActive(global::Powerups.ChickenAway));
		Assert.Equal(0, GameObject.Find("Player/CharacterGroup").transform.localPosition.y, 1);
		Assert.True(HUD().getCurrentRunCurrency() > 3);
		Assert.Contains("ParticalLoopEnd", GameObject.Find("Vermicelli/Loop1/Visual").GetComponent<Animation>().played);
	}

	[Fact]
	public void AnOwnedUtilityIsUsedFromTheHUDAndNoneOwnedDoesNothing()
	{
		Session game = Session.AtMainMenu(1);
		// Exactly one Headstart is owned, so using it from the HUD brings the count back to 0.
		Session.Find<GameController>("Player").updateUtilityOwnedCount(Utilities.Headstart, 1);
		game.Run("click MainMenu/Buttons/Button_Play", "click HUDGroup/Panel/Button_Headstart");
		PlayerController hPlayerController = Session.Find<PlayerController>("Player");
		Assert.True(hPlayerController.isHeadstartActive());
		Assert.Equal(0, Session.Find<GameController>("Player").getUtility(Utilities.Headstart).ownedCount);
		game.Run("wait 3");
		Assert.Equal(MenuEnum.HIDDEN_NONE, Session.Find<MenuScript>("GUIGroup/MenuGroup").getCurrentMenu());
		game.Run("wait 3");
		Assert.False(hPlayerController.isHeadstartActive());
		float score = HUD().getCurrentRunAccumulatedScore();
		// No score booster is owned, so the score only grows from normal running, which stays
		// within 0.1 to 1.5 over 0.02 s.
		game.Run("click HUDGroup/Panel/Button_ScoreBooster", "wait 0.02");
		Assert.InRange(HUD().getCurrentRunAccumulatedScore() - score, 0.1f, 1.5f);
	}

	[Fact]
	public void TheDailyChallengesPiecesCountAndTheLastPaysTheDaysRewardOnce()
	{
		Session game = Session.AtMainMenu(0);
		// Before any piece is collected, the challenge is active and a DailyChallenge collectable
		// is in the world.
		Assert.True(Powerups().isDailyChallengeActive());
		Assert.Contains(GameObject.Find("/ElementsGroup").transform.Cast<Transform>(), c => c.GetComponent<PowerupElement>() != null && c.GetComponent<PowerupElement>().type == global::Powerups.DailyChallenge);
		for (int i = 0; i < 3; i++)
		{
			Powerups().activatePowerup(global::Powerups.DailyChallenge);
		}
		Assert.Contains("\"Pieces: 3/4\"", game.Run("click MainMenu/Buttons/Button_Challenges", "click ChallengesHome/Buttons/Tab_DailyChallenge", "show Challenges/DailyChallenge"));
		GameController hGameController = Session.Find<GameController>("Player");
		int coins = hGameController.getUserStandardCurrency(), marbles = hGameController.getUserPremiumCurrency();
		// The fourth piece pays the day's reward in coins or marbles and ends the challenge. The
		// fifth activation must not count again: after a restart the stored count is still 4.
		Powerups().activatePowerup(global::Powerups.DailyChallenge);
		Powerups().activatePowerup(global::Powerups.DailyChallenge);
		Assert.True(hGameController.getUserStandardCurrency() > coins || hGameController.getUserPremiumCurrency() > marbles);
		Assert.False(Powerups().isDailyChallengeActive());

		game.Restart();
		game.Run("wait 10.5");
		Assert.Equal(4, Powerups().getDailyChallengeCollectedCount());
		Assert.False(Powerups().isDailyChallengeActive());
	}

	[Fact]
	public void APowerupLastsItsLevelsDurationAndOneCollectableIsOutAtATime()
	{
		Session game = Session.AtMainMenu(0);
		Powerups().upgradePowerup(global::Powerups.Magnetism);
		Powerups().upgradePowerup(global::Powerups.Magnetism);
		// Across all elements only one collectable is out, even right after the upgrades.
		Assert.Single(GameObject.Find("/ElementsGroup").transform.Cast<Transform>(), c => c.GetComponent<PowerupElement>() != null);
		game.Run("click MainMenu/Buttons/Button_Play", "wait 0.5");
		Powerups().activatePowerup(global::Powerups.Magnetism);
		// About 9.4 s after activation the twice-upgraded magnet is still running. Four more
		// steps, about 10.8 s in all, and it has ended.
		KeepRight(game, 26);
		Assert.True(Powerups().isPowerupActive(global::Powerups.Magnetism));
		KeepRight(game, 4);
		Assert.False(Powerups().isPowerupActive(global::Powerups.Magnetism));
	}

	[Fact]
	public void ThePauseHoldsThePowerupsTimeAndItsPull()
	{
		Session game = Session.AtMainMenu(0);
		game.Run("click MainMenu/Buttons/Button_Play", "swipe right", "wait 3");
		Powerups().activatePowerup(global::Powerups.Magnetism);
		game.Run("wait 1", "click HUDGroup/Panel/Button_Pause");
		string before = game.Run("show HUDGroup/Panel/Powerup");
		// An active coin is put 10 units ahead of the player while the game is paused. If the
		// magnet pulled during the pause, this position would change.
		Transform tCoin = GameObject.Find("/ElementsGroup").transform.Cast<Transform>().First(c => c.name == "Coin(Clone)" && c.gameObject.activeSelf);
		tCoin.position = GameObject.Find("Player/CharacterGroup").transform.position + new Vector3(0, 0, 10);
		Vector3 coin = tCoin.position;
		// 20 s of pause leaves the HUD time unchanged, and after resuming the magnet is still on.
		Assert.Equal(before, game.Run("wait 20", "show HUDGroup/Panel/Powerup"));
		Assert.Equal(coin, tCoin.position);
		game.Run("click Pause/Home/Buttons/Button_Resume", "wait 1");
		Assert.True(Powerups().isPowerupActive(global::Powerups.Magnetism));
	}

	[Fact]
	public void ACollectableTouchedByBothOfThePlayersCollidersCountsOnce()
	{
		Session game = Session.AtMainMenu(0);
		game.Run("click MainMenu/Buttons/Button_Play", "wait 0.5");
		// The marble is placed 3 units ahead in the player's path, so both of the player's
		// colliders reach it. The balance still rises by exactly 1.
		GameObject goPremium = Object.Instantiate(Session.Find<ElementsGenerator>("Controllers").premiumCurrencyPrefab);
		goPremium.transform.position = GameObject.Find("Player/CharacterGroup").transform.position + new Vector3(0, 0, 3);
		int marbles = Session.Find<GameController>("Player").getUserPremiumCurrency();
		game.Run("wait 0.5");
		Assert.Equal(marbles + 1, Session.Find<GameController>("Player").getUserPremiumCurrency());
	}

	[Fact]
	public void ChickenAwayIsKeptOffTheTurnTileBeingFilled()
	{
		Session.AtMainMenu(0);
		// Today's stored piece count is set to 4, the count that ends the daily challenge in the
		// test above.
		PlayerPrefs2.setInt("DailyChallengeCollected_" + System.DateTime.Today.ToString("yyyyMMdd"), 4);
		ElementsGenerator hElementsGenerator = Session.Find<ElementsGenerator>("Controllers");
		// The private array is edited in place. ChickenAway gets 10 and every other type gets 0,
		// so it is the only type with a nonzero frequency.
		int[] frequency = (int[])typeof(ElementsGenerator).GetField("powerupFrequency", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hElementsGenerator);
		for (int i = 0; i < frequency.Length; i++)
		{
			frequency[i] = i == (int)global::Powerups.ChickenAway ? 10 : 0;
		}
		// Row 3 and then row 2 of column 4 are filled. The placed flag is cleared before each one
		// so that a second collectable may be laid. Both go at y 50, so they can be picked out
		// afterwards.
		foreach (int row in new[] { 3, 2 })
		{
			hElementsGenerator.setCollectablePlaced(false);
			hElementsGenerator.placeCollectableOnPatch(new CollectableElement { position = new Vector3(0, 50, row) }, new ArrayIndex2D(row, 4));
		}
		// Sorting by z from high to low puts row 3 first and row 2 second. Row 2's tile must get
		// another type, even though only ChickenAway has weight.
		PowerupElement[] placed = GameObject.Find("/ElementsGroup").transform.Cast<Transform>().Where(c => c.position.y == 50).OrderByDescending(c => c.position.z).Select(c => c.GetComponent<PowerupElement>()).ToArray();
		Assert.Equal(global::Powerups.ChickenAway, placed[0].type);
		Assert.NotEqual(global::Powerups.ChickenAway, placed[1].type);
	}
}
