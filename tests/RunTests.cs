/*
 * Covers the core run: starting from the main menu, lane changes, jumps, slides and turns, and
 * walls and obstacles that end a run. It also covers pickups, the revive and game-over flow,
 * landmarks with their fog, far clip, sky and music, and how tile patterns and difficulty are
 * chosen. Most tests click Play from Session.AtMainMenu and advance time. They read positions from
 * the Player transform and state from controllers on the Player and Controllers objects.
 * RunWithoutObstacles scripts timed right turns to keep a long run going. Two tests reach into
 * ElementsGenerator's private fields.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RunTests
{
	static Transform Player()
	{
		return GameObject.Find("Player").transform;
	}

	static PlayerController Runner()
	{
		return Session.Find<PlayerController>("Player");
	}

	static GameController Game()
	{
		return Session.Find<GameController>("Player");
	}

	// A run of Easy tiles, with no obstacles, turned right at the first two turns: in the landmark
	// south of the second from 27 s.
	static Session RunWithoutObstacles(float seconds)
	{
		Session game = Session.AtMainMenu(0);
		game.Run("click MainMenu/Buttons/Button_Play");
		float time = 0;
		foreach (float turnTime in new[] { 11.5f, 20.5f })
		{
			// Turns later than the requested length are skipped, so seconds 4 is one plain wait of
			// 4.
			if (seconds > turnTime)
			{
				// Each wait runs from the last mark to the turn time, and the mark then moves 0.14
				// s past the turn. For seconds 26 the waits are 11.5, 8.86 and 5.36.
				game.Run("wait " + (turnTime - time), "swipe right");
				time = turnTime + 0.14f;
			}
		}
		game.Run("wait " + (seconds - time));
		return game;
	}

	[Fact]
	public void PlayStartsARunOnTilesFilledFromTheirPatterns()
	{
		Session game = Session.AtMainMenu(2);
		Assert.True(Session.Find<InGameController>("Player").isGamePaused());
		Assert.Contains("Flurry: event RunStart", game.Run("click MainMenu/Buttons/Button_Play", "wait 1"));
		Assert.Equal(MenuEnum.HIDDEN_NONE, Session.Menu().getCurrentMenu());
		Assert.False(Session.Find<InGameController>("Player").isGamePaused());
		// One second in, the player has moved on from the start at z −45.
		Assert.True(Player().position.z > -40);
		Assert.True(GameObject.Find("Patches").transform.childCount >= 2);
		Transform tObstacles = GameObject.Find("/Obstacles").transform;
		Assert.Contains(tObstacles.Cast<Transform>(), o => o.name == "Truck(Clone)" && o.position.y < 1000);
		Assert.Contains(GameObject.Find("/Props").transform.Cast<Transform>(), p => p.name == "Tree(Clone)" && p.position.y < 1000);
		Assert.Contains(GameObject.Find("/ElementsGroup").transform.Cast<Transform>(), c => c.name == "Coin(Clone)" && c.gameObject.activeSelf && c.position.y < 1000);
	}

	[Fact]
	public void SwipesChangeLaneWithinTheThreeLanesJumpAndTurnOnlyAtATurnTile()
	{
		Session game = Session.AtMainMenu(0);
		game.Run("click MainMenu/Buttons/Button_Play", "swipe right", "wait 0.5");
		// Lanes lie 3 apart around x 0. A second right swipe stays at 3, and three left swipes
		// stop at −3.
		Assert.Equal(3, Player().position.x, 1);
		game.Run("swipe right", "wait 0.5");
		Assert.Equal(3, Player().position.x, 1);
		game.Run("swipe left", "swipe left", "swipe left", "wait 0.5");
		Assert.Equal(-3, Player().position.x, 1);
		Assert.Equal(Directions.North, Runner().getCurrentDirection());

		// The player is above y 1 at 0.2 s into the jump and back on the ground by 1.2 s.
		game.Run("swipe up", "wait 0.2");
		Assert.True(Player().position.y > 1);
		game.Run("wait 1");
		Assert.Equal(0, Player().position.y, 1);

		// At about 10.2 s a right swipe turns the run East at the turn tile. Movement along z
		// stops at 212 and x then grows.
		game.Run("wait 7.5", "swipe right", "wait 1.5");
		Assert.Equal(Directions.East, Runner().getCurrentDirection());
		Assert.Equal(Directions.North, Runner().getPreviousDirection());
		Assert.Equal(212, Player().position.z, 1);
		Assert.True(Player().position.x > 10);
	}

	[Fact]
	public void NotTurningAtATurnTileRunsIntoItsWall()
	{
		Session game = Session.AtMainMenu(0);
		game.Run("click MainMenu/Buttons/Button_Play", "wait 14");
		Assert.Equal(Menus.Revive, Session.Menu().getCurrentMenu());
		// Running straight for 14 s ends at that tile's wall, between z 212 and 221.
		Assert.InRange(Player().position.z, 212, 221);
	}

	[Fact]
	public void EachMovePassesOnlyTheObstacleTypesItClears()
	{
		Session game = Session.AtMainMenu(0);
		game.Run("click MainMenu/Buttons/Button_Play");
		PlayerController hPlayerController = Runner();
		Assert.False(hPlayerController.canPass(ObstacleType.JumpOnly));
		Assert.False(hPlayerController.canPass(ObstacleType.JumpAndSlide));
		// A jump clears JumpOnly and JumpAndSlide but not SlideOnly. A slide afterwards clears
		// SlideOnly and nothing else tested.
		game.Run("swipe up");
		Assert.True(hPlayerController.canPass(ObstacleType.JumpOnly));
		Assert.True(hPlayerController.canPass(ObstacleType.JumpAndSlide));
		Assert.False(hPlayerController.canPass(ObstacleType.SlideOnly));
		game.Run("swipe down");
		Assert.True(hPlayerController.canPass(ObstacleType.SlideOnly));
		Assert.False(hPlayerController.canPass(ObstacleType.JumpOnly));
		Assert.False(hPlayerController.canPass(ObstacleType.StrafeOnly));
	}

	[Fact]
	public void ACollectableTouchedIsTakenAndMakesRoomForTheNext()
	{
		Session game = Session.AtMainMenu(0);
		ElementsGenerator hElementsGenerator = Session.Find<ElementsGenerator>("Controllers");
		// Exactly one collectable is out before the run starts.
		Transform tCollectable = GameObject.Find("/ElementsGroup").transform.Cast<Transform>().Single(c => c.GetComponent<PowerupElement>() != null);
		Powerups type = tCollectable.GetComponent<PowerupElement>().type;
		Assert.True(hElementsGenerator.isCollectablePlaced());
		// Touching the collectable in the right lane within 3.5 s destroys it and frees the
		// generator's slot.
		game.Run("click MainMenu/Buttons/Button_Play", "swipe right", "wait 3.5");
		Assert.True(tCollectable == null);
		Assert.False(hElementsGenerator.isCollectablePlaced());
		// Types ordered before StandardCurrency must now be active, and the rest must not be.
		Assert.Equal(type < Powerups.StandardCurrency, Session.Find<PowerupController>("Player").isPowerupActive(type));
	}

	[Fact]
	public void CoinsTouchedCountOnTheHUDAndStayInTheBalance()
	{
		Session game = RunWithoutObstacles(4);
		string hud = game.Run("show HUDGroup/Panel/Coins");
		int coins = Session.Find<HUDController>("GUIGroup/HUDGroup").getCurrentRunCurrency();
		Assert.True(coins > 2);
		Assert.Contains("\"" + coins + "\"", hud);
		Assert.Equal(coins, Game().getUserStandardCurrency());
		// The score after 4 s must be more than ten times the number of coins collected.
		Assert.True(Session.Find<HUDController>("GUIGroup/HUDGroup").getCurrentRunAccumulatedScore() > coins * 10);
	}

	[Fact]
	public void AHitOffersARevivePaidInMarblesThenTheGameOverScreensAndANewRun()
	{
		Session game = Session.AtMainMenu(1);
		game.Run("click MainMenu/Buttons/Button_Play", "wait 3");
		Assert.Equal(Menus.Revive, Session.Menu().getCurrentMenu());

		// With no marbles, Revive opens the purchase popup. After Cancel and one granted marble,
		// Revive spends it and the run resumes past z 5.
		game.Run("click Revive/Button_Revive");
		Assert.Equal(Menus.IAP_Popup, Session.Menu().getCurrentMenu());
		game.Run("click IAP_Popup/Button_Cancel");
		Game().updateUserPremiumCurrency(1);
		game.Run("click Revive/Button_Revive", "wait 1");
		Assert.Equal(0, Game().getUserPremiumCurrency());
		Assert.False(Session.Find<InGameController>("Player").isGamePaused());
		Assert.True(Player().position.z > 5);

		game.Run("wait 5");
		Assert.Equal(Menus.Revive, Session.Menu().getCurrentMenu());
		float score = Session.Find<HUDController>("GUIGroup/HUDGroup").getCurrentRunAccumulatedScore();
		string gameOver = game.Run("click Revive/Button_Skip", "show GameOverMenu_0");
		// Skipping the revive ends the run. Its rounded score becomes the new high score, and tile
		// 4, 4 is stored as explored.
		Assert.Contains("New high score", gameOver);
		Assert.Equal(Mathf.RoundToInt(score), Game().getUserHighScore());
		Assert.True(PlayerPrefs2.getInt("isPatchExplored^0004^0004") > 0);

		game.Run("click GameOverMenu_0/Button_Next");
		Assert.Equal(Menus.GameOverMenu_1, Session.Menu().getCurrentMenu());
		game.Run("click GameOverMenu_1/Button_Play", "wait 0.5");
		Assert.Equal(MenuEnum.HIDDEN_NONE, Session.Menu().getCurrentMenu());
		// A new run from the game-over screen starts near z −45, facing North, with its score
		// below 20.
		Assert.InRange(Player().position.z, -45, -30);
		Assert.Equal(Directions.North, Runner().getCurrentDirection());
		Assert.True(Session.Find<HUDController>("GUIGroup/HUDGroup").getCurrentRunAccumulatedScore() < 20);

		game.Run("wait 3", "click Revive/Button_Skip", "click GameOverMenu_0/Button_Next", "click GameOverMenu_1/Button_MainMenu");
		Assert.Equal(Menus.MainMenu, Session.Menu().getCurrentMenu());
		// The second, shorter run leaves the first run's high score in place.
		Assert.Equal(Mathf.RoundToInt(score), Game().getUserHighScore());
	}

	[Fact]
	public void TheHenFollowsAndALandmarkChangesFogFarClipAndMusic()
	{
		Session game = RunWithoutObstacles(26);
		// The hen trails 8 units behind the player along the current forward direction.
		Assert.Equal(Player().position - Runner().getCurrentForwardUnitVector() * 8, GameObject.Find("Player/Hen").transform.position);
		Assert.Equal(200, Camera.main.farClipPlane);
		// At 26 s the far clip is 200. By 29 s the run is inside the landmark, its music has
		// played, the fog starts at 180 and the far clip is past 250.
		string crossing = game.Run("wait 3");
		Assert.Equal(Landmarks.ShahiFort, Session.Find<LandmarksController>("Player").getCurrentLandmarkState());
		Assert.Contains("Sound: ShahiFort", crossing);
		Assert.Equal(180, RenderSettings.fogStartDistance, 1);
		Assert.True(Camera.main.farClipPlane > 250);

		// Eight seconds later the landmark has been left and the fog is back to 30–90.
		game.Run("wait 8");
		Assert.Equal(Landmarks.NoLandmark, Session.Find<LandmarksController>("Player").getCurrentLandmarkState());
		Assert.Equal(new Vector2(30, 90), new Vector2(RenderSettings.fogStartDistance, RenderSettings.fogEndDistance));
	}

	[Fact]
	public void ALandmarkLeftBeforeItsSkyHasMovedTakesTheSkyBack()
	{
		Session game = RunWithoutObstacles(28);
		Assert.Equal(Landmarks.ShahiFort, Session.Find<LandmarksController>("Player").getCurrentLandmarkState());
		// A change back to no landmark is forced about a second after entry. Four seconds later
		// the sky is at its resting local position.
		Session.Find<LandmarksController>("Player").landmarkStateChange(new LandmarkChange(Landmarks.NoLandmark, Landmarks.ShahiFort));
		game.Run("wait 4");
		Assert.Equal(new Vector3(0, 39.21f, 90), GameObject.Find("MainCameraGroup/Main Camera/Sky").transform.localPosition);
	}

	[Fact]
	public void ATilesPatternIsPickedByItsDifficultyWhateverOrderItIsStoredIn()
	{
		// The log mode is switched only for this test and set back to Distro in finally, even when
		// an assertion fails.
		ProdDebug.CurrentLogMode = LogMode.Prod;
		try
		{
			Session game = Session.AtMainMenu();
			// Every tile's patterns stored from the hardest to the easiest.
			foreach (PatchElements tile in (PatchElements[,])typeof(ElementsGenerator).GetField("patchElements", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Session.Find<ElementsGenerator>("Controllers")))
			{
				if (tile != null)
				{
					// All four arrays are reversed together, so each pattern keeps its difficulty
					// and markers at the same index.
					Array.Reverse(tile.obstaclePatterns);
					Array.Reverse(tile.currencyPatterns);
					Array.Reverse(tile.levelDesignDifficulty);
					Array.Reverse(tile.collectableMarkers);
				}
			}
			// Each run's end lays the world out again from these patterns.
			string run = "";
			for (int i = 0; i < 4; i++)
			{
				// Each of the four runs ends at the first wall at 14 s and returns to the main
				// menu.
				run += game.Run("click MainMenu/Buttons/Button_Play", "wait 14", "click Revive/Button_Skip", "click GameOverMenu_0/Button_Next", "click GameOverMenu_1/Button_MainMenu", "wait 1");
			}
			// The generator picks index 2 and never index 0, which now holds the hardest pattern.
			Assert.Contains("Elements Pattern Generated: 2", run);
			Assert.DoesNotContain("Elements Pattern Generated: 0", run);
		}
		finally
		{
			ProdDebug.CurrentLogMode = LogMode.Distro;
		}
	}

	[Fact]
	public void AFlightCrossesALandmarkEdgeAsARunDoes()
	{
		Session game = RunWithoutObstacles(24);
		// The flight starts at 24 s, before the 27 s landmark entry, and the landmark is still
		// entered while airborne.
		Session.Find<PowerupController>("Player").activatePowerup(Powerups.ChickenAway);
		game.Run("wait 5");
		Assert.True(GameObject.Find("Player/CharacterGroup").transform.localPosition.y > 10);
		Assert.Equal(Landmarks.ShahiFort, Session.Find<LandmarksController>("Player").getCurrentLandmarkState());
	}

	[Fact]
	public void ALandmarkTileGetsNoCoinsAfterTwoVisitsInARun()
	{
		Session.AtMainMenu(0);
		MiniMapController hMiniMapController = Session.Find<MiniMapController>("Player");
		LandmarksController hLandmarksController = Session.Find<LandmarksController>("Player");
		for (int visit = 0; visit < 3; visit++)
		{
			// Tile 4, 6 allows coins when checked before each of three marks. Once it has been
			// marked three times it refuses them, while 3, 6, marked just as often, still allows
			// them.
			Assert.True(hLandmarksController.isCoinPlacementAllowedForTile(4, 6));
			hMiniMapController.markPatchAsExplored(4, 6);
			hMiniMapController.markPatchAsExplored(3, 6);
		}
		Assert.False(hLandmarksController.isCoinPlacementAllowedForTile(4, 6));
		Assert.True(hLandmarksController.isCoinPlacementAllowedForTile(3, 6));
	}

	[Fact]
	public void AMovingObstacleStartsAsThePlayerComesNear()
	{
		Session game = Session.AtMainMenu(2);
		game.Run("click MainMenu/Buttons/Button_Play", "swipe left", "wait 2");
		Transform tFoodCart = GameObject.Find("/Obstacles").transform.Cast<Transform>().First(o => o.name == "Rickshaw(Clone)" && o.gameObject.activeSelf);
		// By 2 s into a run in the left lane, the moving group's default animation has played.
		Assert.Contains("default", tFoodCart.Find("MovingGroup").GetComponent<Animation>().played);
	}

	[Fact]
	public void ThePauseButtonStopsTheRun()
	{
		Session game = RunWithoutObstacles(2);
		game.Run("click HUDGroup/Panel/Button_Pause");
		Assert.Equal(Menus.PauseMenu, Session.Menu().getCurrentMenu());
		// The position is held through 2 s of waiting while the game is paused.
		float z = Player().position.z;
		game.Run("wait 2");
		Assert.Equal(z, Player().position.z);
		Assert.True(Session.Find<InGameController>("Player").isGamePaused());
	}

	[Fact]
	public void TheDifficultyRisesDuringARunAndARestartResetsTheWorld()
	{
		Session game = RunWithoutObstacles(13);
		ElementsGenerator hElementsGenerator = Session.Find<ElementsGenerator>("Controllers");
		// At 13 s into the easy run the difficulty reads 4. After the run ends and the main menu
		// is reached, difficulty, position, direction and score are all reset, and the start tile
		// Tile4-4 is laid again.
		Assert.Equal(4, hElementsGenerator.getDifficultyPercentage());
		game.Run("wait 10", "click Revive/Button_Skip", "click GameOverMenu_0/Button_Next", "click GameOverMenu_1/Button_MainMenu");
		Assert.Equal(Menus.MainMenu, Session.Menu().getCurrentMenu());
		Assert.Equal(0, hElementsGenerator.getDifficultyPercentage());
		Assert.Equal(new Vector3(0, 0, -45), Player().position);
		Assert.Equal(Directions.North, Runner().getCurrentDirection());
		Assert.Equal(0, Session.Find<HUDController>("GUIGroup/HUDGroup").getCurrentRunAccumulatedScore());
		Assert.Contains(GameObject.Find("Patches").transform.Cast<Transform>(), t => t.name == "Tile4-4(Clone)");
	}
}
