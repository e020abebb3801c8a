/*
 * Checks missions in two ways: through the Challenges and Pause screens' text output, and by
 * calling the MissionsController and GameController on the Player object directly. A run, a skip
 * and a direct incrementMissionCount call all feed the same progress counts, which the screens
 * render as "(n/total)" or "(Done)". Finishing all three missions of a set brings in a new set and
 * raises the default score multiplier. The last test restarts to show that progress, skip cost and
 * multiplier are restored from stored preferences.
 */
using UnityEngine;
using Xunit;

public class MissionTests
{
	static MissionsController Missions()
	{
		// These lookups run on each call, so after a restart a test gets the new controllers, not
		// ones from the old scene.
		return Session.Find<MissionsController>("Player");
	}

	static GameController Game()
	{
		return Session.Find<GameController>("Player");
	}

	[Fact]
	public void ChallengesListTheActiveMissionsWithProgressAndIcon()
	{
		Session game = Session.AtMainMenu();
		string missions = game.Run("click MainMenu/Buttons/Button_Challenges", "show Challenges/Missions");
		Assert.Contains("Item_0/Description: \"Jump 10 times (0/10)\"", missions);
		Assert.Contains("Item_1/Icon: [Icon_StandardCurrency]", missions);
		Assert.Contains("Item_2/Description: \"Duck 5 times (0/5)\"", missions);
	}

	[Fact]
	public void ARunCountsWhatItsMissionsAskAndAFinishedSetRaisesTheMultiplier()
	{
		Session game = Session.AtMainMenu(0);
		// The run makes two jumps and one duck, then hits something by 14 s. The revive is
		// skipped, and both game-over screens lead back to the main menu.
		game.Run("click MainMenu/Buttons/Button_Play", "swipe up", "wait 1", "swipe up", "wait 1", "swipe down", "wait 12", "click Revive/Button_Skip", "click GameOverMenu_0/Button_Next", "click GameOverMenu_1/Button_MainMenu");
		string missions = game.Run("click MainMenu/Buttons/Button_Challenges", "show Challenges/Missions");
		Assert.Contains("\"Jump 10 times (2/10)\"", missions);
		Assert.Contains("\"Duck 5 times (1/5)\"", missions);
		// Slot 1 counts coins, which the run also picked up.
		Assert.True(Missions().getCurrentMissionDetail(1).progressCount > 2);

		// Jump gets 2 + 8 = 10 and Duck gets 1 + 4 = 5, which finishes two of the three missions.
		// The multiplier stays at 1 until the coin mission also ends.
		Missions().incrementMissionCount(MissionTypes.Jump, 8);
		Missions().incrementMissionCount(MissionTypes.Duck, 4);
		Assert.Equal(1, Game().getDefaultScoreMultiplier());
		Missions().incrementMissionCount(MissionTypes.StandardCurrency, 100);
		Assert.Equal(2, Game().getDefaultScoreMultiplier());
		// The finished set has been replaced, so slot 0 holds a new mission at zero progress.
		Assert.Equal("Turn left 5 times", Missions().getCurrentMissionDetail(0).description);
		Assert.Equal(0, Missions().getCurrentMissionDetail(0).progressCount);
	}

	[Fact]
	public void ASkipSpendsTheCostCompletesTheMissionAndRaisesTheCost()
	{
		Session game = Session.AtMainMenu();
		// 700 coins minus a skip cost of 500 leaves 200, and the next skip then costs 1000.
		Game().updateUserStandardCurrency(700);
		game.Run("click MainMenu/Buttons/Button_Challenges", "wait 0.1", "click Missions/MissionItems/Item_0", "wait 1");
		Assert.Equal(200, Game().getUserStandardCurrency());
		string missions = game.Run("show Challenges/Missions");
		Assert.Contains("\"Jump 10 times (Done)\"", missions);
		Assert.Contains("Item_1/Button_Skip/SkipCost: \"1000\"", missions);
		Assert.DoesNotContain("Item_0/Button_Skip", missions);
		// A row that is done answers a tap with a message instead of skipping again.
		Assert.Contains("takes no taps", game.Run("click Missions/MissionItems/Item_0"));
		// With 200 coins against a cost of 1000, the tap opens the purchase popup and takes
		// nothing.
		game.Run("click Missions/MissionItems/Item_1");
		Assert.Equal(Menus.IAP_Popup, Session.Find<MenuScript>("GUIGroup/MenuGroup").getCurrentMenu());
		Assert.Equal(200, Game().getUserStandardCurrency());
	}

	[Fact]
	public void ATapDuringASkipsAnimationIsNoSecondSkip()
	{
		Session game = Session.AtMainMenu();
		Game().updateUserStandardCurrency(1500);
		// The second tap comes before the 1 s wait, while the first skip is still playing. Only
		// one cost is taken (1500 − 500 = 1000), and the cost rises just once, to 1000.
		game.Run("click MainMenu/Buttons/Button_Challenges", "wait 0.1", "click Missions/MissionItems/Item_0", "click Missions/MissionItems/Item_0", "wait 1");
		Assert.Equal(1000, Game().getUserStandardCurrency());
		Assert.Equal(1000, Missions().getMissionSkipCost());
	}

	[Fact]
	public void TheSkipThatEndsASetShowsTheNewSetOnEveryRow()
	{
		Session game = Session.AtMainMenu();
		Game().updateUserStandardCurrency(500);
		// Jump and coins are completed directly, so skipping slot 2 is what finishes the set.
		Missions().incrementMissionCount(MissionTypes.Jump, 10);
		Missions().incrementMissionCount(MissionTypes.StandardCurrency, 100);
		string missions = game.Run("click MainMenu/Buttons/Button_Challenges", "wait 0.1", "click Missions/MissionItems/Item_2", "wait 1", "show Challenges/Missions");
		Assert.Contains("Item_0/Description: \"Turn left 5 times (0/5)\"", missions);
		// Three "(0/" matches mean every row shows a mission from the new set.
		Assert.Equal(3, missions.Split("(0/").Length - 1);
	}

	[Fact]
	public void ThePauseMenuShowsTheSameMissionProgress()
	{
		Session game = Session.AtMainMenu(0);
		game.Run("click MainMenu/Buttons/Button_Play", "swipe up", "wait 1", "click HUDGroup/Panel/Button_Pause");
		// One jump in the run already shows as 1/10 on the pause menu.
		Assert.Contains("Item_0/Description: \"Jump 10 times (1/10)\"", game.Run("show Pause/MissionsTab"));
	}

	[Fact]
	public void ProgressCountsItsOwnTypeStopsAtTheTotalAndLastsWithTheMultiplierUpToItsCap()
	{
		Session game = Session.AtMainMenu();
		MissionsController hMissionsController = Missions();
		// The TurnLeft count leaves slot 0's Jump mission at 0. Duck's 9 is held at its total of
		// 5, so with one of the three missions full the share is 1/3.
		hMissionsController.incrementMissionCount(MissionTypes.TurnLeft);
		hMissionsController.incrementMissionCount(MissionTypes.Duck, 9);
		Assert.Equal(0, hMissionsController.getCurrentMissionDetail(0).progressCount);
		Assert.Equal(5, hMissionsController.getCurrentMissionDetail(2).progressCount);
		Assert.Equal(1f / 3, hMissionsController.getMissionProgressPercentage(), 3);
		// Each update doubles the cost: 500 → 1000 → 2000.
		hMissionsController.updateMissionSkipCost();
		hMissionsController.updateMissionSkipCost();
		Assert.Equal(2000, hMissionsController.getMissionSkipCost());
		Assert.True(hMissionsController.markMissionComplete(0) == false);
		Assert.True(hMissionsController.markMissionComplete(1));
		// A multiplier of 30 is stored before the restart.
		PlayerPrefs2.setInt("ScoreMultiplier", 30);
		PlayerPrefs2.save();

		game.Restart();
		// The 10.5 s wait covers the splash screen, so the controllers read afterwards are the
		// ones loaded from storage.
		game.Run("wait 10.5");
		hMissionsController = Missions();
		Assert.Equal("Turn left 5 times", hMissionsController.getCurrentMissionDetail(0).description);
		Assert.Equal(2000, hMissionsController.getMissionSkipCost());
		Assert.Equal(30, Game().getDefaultScoreMultiplier());
		// At 30 the multiplier cannot be raised, and the restored progress share is 0.
		Assert.False(Game().incrementDefaultScoreMultiplier());
		Assert.Equal(0, hMissionsController.getMissionProgressPercentage());
	}
}
