using System.Linq;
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

	[Fact]
	public void MagnetismDrawsCoinsInAndItsTimeOnTheHUDRunsOut()
	{
		Session game = Session.AtMainMenu(0);
		game.Run("click MainMenu/Buttons/Button_Play", "swipe right", "wait 3");
		Assert.Equal(0, HUD().getCurrentRunCurrency());
		Powerups().activatePowerup(global::Powerups.Magnetism);
		Assert.Contains("Powerup: \"Magnetism 100%\"", game.Run("wait 0.02", "show HUDGroup/Panel/Powerup"));
		game.Run("wait 5");
		Assert.True(HUD().getCurrentRunCurrency() > 2);
		Assert.Contains("Powerup: \"\"", game.Run("wait 5.5", "show HUDGroup/Panel/Powerup"));
		Assert.False(Powerups().isPowerupActive(global::Powerups.Magnetism));
	}

	[Fact]
	public void MultiplierDoublerDoublesTheScoreAndRickshawRiderCarriesThroughObstaclesAtTheEasiestPatterns()
	{
		Session game = Session.AtMainMenu(1);
		game.Run("click MainMenu/Buttons/Button_Play", "wait 0.5");
		float before = HUD().getCurrentRunAccumulatedScore();
		game.Run("wait 0.5");
		float plain = HUD().getCurrentRunAccumulatedScore() - before;
		Powerups().activatePowerup(global::Powerups.MultiplierDoubler);
		Powerups().activatePowerup(global::Powerups.RickshawRider);
		before = HUD().getCurrentRunAccumulatedScore();
		game.Run("wait 0.5");
		Assert.InRange(HUD().getCurrentRunAccumulatedScore() - before, plain * 1.9f, plain * 2.1f);
		Assert.Equal(0, Session.Find<ElementsGenerator>("Controllers").getDifficultyPercentage());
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
		Assert.Equal(PowerupController.flightHeight, GameObject.Find("Player/CharacterGroup").transform.localPosition.y, 1);
		Assert.True(GameObject.Find("Player/Hen").transform.localPosition.y > 10);
		Assert.Contains(GameObject.Find("/ElementsGroup").transform.Cast<Transform>(), c => c.name == "Coin(Clone)" && c.position.y > 14);
		Assert.Contains("ParticalLoopStart", GameObject.Find("Vermicelli/Loop1/Visual").GetComponent<Animation>().played);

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
		game.Run("click HUDGroup/Panel/Button_ScoreBooster", "wait 0.02");
		Assert.InRange(HUD().getCurrentRunAccumulatedScore() - score, 0.1f, 1.5f);
	}

	[Fact]
	public void TheDailyChallengesPiecesCountAndTheLastPaysTheDaysRewardOnce()
	{
		Session game = Session.AtMainMenu(0);
		Assert.True(Powerups().isDailyChallengeActive());
		Assert.Contains(GameObject.Find("/ElementsGroup").transform.Cast<Transform>(), c => c.GetComponent<PowerupElement>() != null && c.GetComponent<PowerupElement>().type == global::Powerups.DailyChallenge);
		for (int i = 0; i < 3; i++)
		{
			Powerups().activatePowerup(global::Powerups.DailyChallenge);
		}
		Assert.Contains("\"Pieces: 3/4\"", game.Run("click MainMenu/Buttons/Button_Challenges", "click ChallengesHome/Buttons/Tab_DailyChallenge", "show Challenges/DailyChallenge"));
		GameController hGameController = Session.Find<GameController>("Player");
		int coins = hGameController.getUserStandardCurrency(), marbles = hGameController.getUserPremiumCurrency();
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
		Powerups().activatePowerup(global::Powerups.Magnetism);
		game.Run("wait 13.5");
		Assert.True(Powerups().isPowerupActive(global::Powerups.Magnetism));
		game.Run("wait 1");
		Assert.False(Powerups().isPowerupActive(global::Powerups.Magnetism));
		Assert.Single(GameObject.Find("/ElementsGroup").transform.Cast<Transform>(), c => c.GetComponent<PowerupElement>() != null);
	}
}
