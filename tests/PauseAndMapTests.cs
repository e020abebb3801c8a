/*
 * Plays short runs and checks two places reached from the pause menu. One is the exit confirmation
 * that returns to the main menu. The other is the mini map of explored tiles, which the second
 * game-over screen also opens. The map test ends with a restart to show that the all-time share is
 * kept while the per-run share starts again at 0.
 */
using UnityEngine;
using Xunit;

public class PauseAndMapTests
{
	[Fact]
	public void BackThenYesOnThePauseMenuEndsTheRunOnTheMainMenu()
	{
		Session game = Session.AtMainMenu(0);
		game.Run("click MainMenu/Buttons/Button_Play", "wait 2", "click HUDGroup/Panel/Button_Pause");
		Assert.Contains("Level/text: \"1\"", game.Run("show Pause/Home/Visual"));
		// The back button asks for confirmation first, and Yes ends the run.
		game.Run("click Pause/Home/Buttons/Button_Back", "click ExitGame_Popup/Button_Yes");
		Assert.Equal(Menus.MainMenu, Session.Menu().getCurrentMenu());
		Assert.True(Session.Find<InGameController>("Player").isGamePaused());
		// The player is back at the start position and the game is paused, yet the score reached
		// has still been saved as the high score.
		Assert.Equal(new Vector3(0, 0, -45), GameObject.Find("Player").transform.position);
		Assert.True(Session.Find<GameController>("Player").getUserHighScore() > 30);
	}

	[Fact]
	public void TheMapShowsTheExploredTilesFromThePauseAndGameOverScreensAndLasts()
	{
		Session game = Session.AtMainMenu(0);
		game.Run("click MainMenu/Buttons/Button_Play", "wait 6", "click HUDGroup/Panel/Button_Pause", "click Pause/Home/Buttons/Button_MiniMap");
		string map = game.Run("show MiniMap");
		Assert.Contains("Tile_4_4: [path_straight]", map);
		// On a first run the two shares match. After more running, this run's share rises to
		// 16.7%.
		Assert.Contains("\"This Run: 8.3%\"", map);
		Assert.Contains("\"All Time: 8.3%\"", map);
		game.Run("click MiniMap/Button_Back");
		Assert.Equal(Menus.PauseMenu, Session.Menu().getCurrentMenu());

		game.Run("click Pause/Home/Buttons/Button_Resume", "wait 8", "click Revive/Button_Skip", "click GameOverMenu_0/Button_Next", "click GameOverMenu_1/Button_MiniMap");
		Assert.Contains("\"This Run: 16.7%\"", game.Run("show MiniMap"));
		// Back from a map opened on the game-over screen returns to that screen.
		game.Run("key Escape");
		Assert.Equal(Menus.GameOverMenu_1, Session.Menu().getCurrentMenu());

		game.Restart();
		game.Run("wait 10.5");
		MiniMapController hMiniMapController = Session.Find<MiniMapController>("Player");
		Assert.Equal(16.7f, hMiniMapController.getAllTimeExplorationPercentage(), 1);
		Assert.Equal(0, hMiniMapController.getOneTimeExplorationPercentage());
	}
}
