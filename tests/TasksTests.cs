/*
 * Tests achievements, the sound and music settings, and the credits screen. Achievement progress
 * comes both from real play and from direct count calls, and updateAllAchievementData applies it
 * to states and to the step counts that PlayGameServices records. Tests then check the reward
 * payment on the tasks screen, and that states, balances and settings outlast a Restart.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class TasksTests
{
	static AchievementController Achievements()
	{
		return Session.Find<AchievementController>("Player");
	}

	[Fact]
	public void AnAchievementProgressesWithPlayPaysItsRewardOnceAndLasts()
	{
		Session game = Session.AtMainMenu(0);
		// One upward swipe during the run gives achievement 0 a progress of 1. Adding 49 jumps
		// brings it to 50, which reaches its target and marks it Completed.
		game.Run("click MainMenu/Buttons/Button_Play", "swipe up", "wait 14", "click Revive/Button_Skip");
		Assert.Equal(1, Achievements().getAchievementDetail(0).currentProgress);
		Session.Find<MissionsController>("Player").incrementMissionCount(MissionTypes.Jump, 49);
		Achievements().updateAllAchievementData();
		Assert.Equal(AchievementState.Completed, Achievements().getAchievementDetail(0).state);

		game.Run("click GameOverMenu_0/Button_Next", "click GameOverMenu_1/Button_MainMenu", "click MainMenu/Buttons/Button_Tasks", "wait 0.1");
		// The completed row shows a reward of 500.
		Assert.Contains("Text_Reward: \"500\"", game.Run("show AchievementItem(Clone)#1"));
		// A row still in progress shows its meter and no reward button.
		Assert.DoesNotContain("Button_Reward", game.Run("show AchievementItem(Clone)#2"));
		int coins = Session.Find<GameController>("Player").getUserStandardCurrency();
		// Collecting adds exactly 500 and moves the state to RewardCollected. A second click then
		// finds no active button.
		game.Run("click AchievementItem(Clone)/Group_01/Button_Reward#1");
		Assert.Equal(coins + 500, Session.Find<GameController>("Player").getUserStandardCurrency());
		Assert.Equal(AchievementState.RewardCollected, Achievements().getAchievementDetail(0).state);
		Assert.Contains("no active object", game.Run("click AchievementItem(Clone)/Group_01/Button_Reward#1"));

		// Both the collected state and the balance must survive the reload.
		game.Restart();
		game.Run("wait 10.5");
		Assert.Equal(AchievementState.RewardCollected, Achievements().getAchievementDetail(0).state);
		Assert.Equal(coins + 500, Session.Find<GameController>("Player").getUserStandardCurrency());
	}

	[Fact]
	public void SoundAndMusicTogglesFlipTheirSpritesStatesAndLast()
	{
		Session game = Session.AtMainMenu();
		// Each radio button flips its setting off and swaps in its OFF sprite. Changing tabs
		// afterwards must print no Sound line.
		string settings = game.Run("click MainMenu/Buttons/Button_Tasks", "click TasksHome/Buttons/Tab_Settings", "click Sound/RadioButton", "click Music/RadioButton", "show SettingsTab");
		Assert.Contains("[Sound_OFF]", settings);
		Assert.Contains("[Music_OFF]", settings);
		Assert.False(Session.Find<SoundController>("SoundManager").isSoundEnabled());
		Assert.DoesNotContain("Sound:", game.Run("click TasksHome/Buttons/Tab_Achievements"));

		game.Restart();
		game.Run("wait 10.5");
		Assert.False(Session.Find<SoundController>("SoundManager").isSoundEnabled());
		Assert.False(Session.Find<SoundController>("SoundManager").isMusicEnabled());
		// After a restart both settings stay off, and the settings tab again shows the OFF sprite.
		Assert.Contains("[Sound_OFF]", game.Run("click MainMenu/Buttons/Button_Tasks", "click TasksHome/Buttons/Tab_Settings", "show SettingsTab"));
	}

	[Fact]
	public void CreditsShowTheFilesHeadingsAndNamesAndTheLinksOpenTheirAddresses()
	{
		Session game = Session.AtMainMenu();
		// The credits panel lists headings and names as cloned text objects. Its Back button hides
		// the panel, so the dump then reports no active object.
		string credits = game.Run("click MainMenu/Buttons/Button_Tasks", "click TasksHome/Buttons/Tab_Settings", "click Buttons/Button_Credits", "show SettingsTab/Credits");
		Assert.Contains("CreditsHeading(Clone): \"Art\"", credits);
		Assert.Contains("CreditsName(Clone): \"Studio Composer\"", credits);
		Assert.Contains("no active object", game.Run("click Credits/Button_Back", "show SettingsTab/Credits"));
		string links = game.Run("click Buttons/Button_PrivacyPolicy", "click Buttons/Button_TermsService");
		Assert.Contains("Application: open http://studio.example/legal/privacy/", links);
		Assert.Contains("Application: open http://studio.example/legal/tos/", links);
	}

	[Fact]
	public void GooglePlayGetsTheStepsOfSmallAndLargeTotalsAndACompletedAchievementWaitsForItsReward()
	{
		Session.AtMainMenu();
		AchievementController hAchievementController = Achievements();
		// A jump total of 20 is reported as 20 steps. A distance total of 12,345 is reported as
		// 6,172, which is half rounded down, and achievement 1 stays Active.
		hAchievementController.incrementAchievementCount(MissionTypes.Jump, 20);
		hAchievementController.incrementAchievementCount(MissionTypes.Distance, 12345);
		hAchievementController.updateAllAchievementData();
		Assert.Equal(20, PlayGameServices.achievementSteps["achievement_jumper"]);
		Assert.Equal(6172, PlayGameServices.achievementSteps["achievement_marathon"]);
		Assert.Equal(AchievementState.Active, hAchievementController.getAchievementDetail(1).state);

		// At 22,345 in total, half would be 11,172, but the reported steps stop at 10,000, and the
		// achievement becomes Completed but unrewarded.
		hAchievementController.incrementAchievementCount(MissionTypes.Distance, 10000);
		hAchievementController.updateAllAchievementData();
		Assert.Equal(10000, PlayGameServices.achievementSteps["achievement_marathon"]);
		Assert.Equal(AchievementState.Completed, hAchievementController.getAchievementDetail(1).state);
		Assert.Equal(1, hAchievementController.getNumberOfCompletedButUnrewardedAchievements());
		// Two reward calls leave the premium balance at 5, so only the first one pays.
		hAchievementController.rewardAchivementCompletion(1);
		hAchievementController.rewardAchivementCompletion(1);
		Assert.Equal(5, Session.Find<GameController>("Player").getUserPremiumCurrency());
	}
}
