/*
 * Drives the loading splash screen and the comic through a Session's text commands, and checks
 * what the scene shows. Two helpers support the checks: one reads the tip list from the English
 * tips file, and the other pulls the current tip out of "show" output. Each test builds its own
 * Session. The splash test turns the comic off through the stored "DisplayComic" preference and
 * restarts before it looks at anything.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadingTests
{
	static string[] Tips()
	{
		// The file is read from the test's base directory, so it has to sit beside the test
		// binaries.
		return File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources/LoadingTips-eng.txt")).Split('\n');
	}

	static string Tip(Session game)
	{
		// Of the output lines naming Text_Tip, the last one is used. For example, `Text_Tip:
		// "abc"` is cut from its first quote to `"abc"`, and trimming then gives `abc`.
		string line = game.Run("show LoadGameController/LoadingSplashScreen/Text_Tip").Split('\n').Last(l => l.Contains("Text_Tip")).Trim();
		return line.Substring(line.IndexOf('"')).Trim('"');
	}

	[Fact]
	public void LoadingScreenShowsTipPoetryAndCardWalksThenLoadsGame()
	{
		Session game = new Session();
		// The preference is saved before the restart so that the restarted game shows the splash
		// screen instead of the comic.
		PlayerPrefs2.setBool("DisplayComic", false);
		PlayerPrefs2.save();
		game.Restart();

		string[] screen = game.Run("show LoadGameController").Split('\n');
		Assert.Contains(Tip(game), Tips());
		string poetry = screen.Single(l => l.Contains("Cards/PoetryImage"));
		// The number is parsed from after the '[' with ']' and '\r' trimmed off, so a line ending
		// in "[7]\r" gives 7.
		Assert.InRange(int.Parse(poetry.Substring(poetry.IndexOf('[') + 1).TrimEnd(']', '\r')), 1, 14);
		Assert.Single(screen, l => l.Contains("Cards/CardsVisual/"));

		Transform character = GameObject.Find("LoadGameController/LoadingSplashScreen/Character").transform;
		// After 2 s the character is near the centre. By 4.1 s it stands at x 1000.
		game.Run("wait 2");
		Assert.InRange(character.position.x, -50, 50);
		game.Run("wait 2.1");
		Assert.Equal(1000, character.position.x);

		UIPanel bar = GameObject.Find("ProgressBar/Clipper").GetComponent<UIPanel>();
		float start = bar.clipOffset.x;
		string firstTip = Tip(game);
		// At 7.2 s the tip has changed, and the new one is still a line from the file.
		game.Run("wait 3.1");
		Assert.NotEqual(firstTip, Tip(game));
		Assert.Contains(Tip(game), Tips());
		game.Run("wait 2.8");
		Assert.True(bar.clipOffset.x > start);
		// The waits total 10.5 s, and by then the loading controller is gone.
		Assert.Contains("no active object", game.Run("wait 0.5", "show LoadGameController"));
	}

	[Fact]
	public void ComicShowsOnFirstStartPlayStartsGameAndNextStartSkipsIt()
	{
		Session game = new Session();
		// At 4.1 s the comic is up, but its Play button is not shown yet.
		string comic = game.Run("wait 4.1", "show LoadGameController/Comic");
		Assert.Contains("[ComicBG]", comic);
		Assert.DoesNotContain("Button_Play", comic);

		// Five back presses move through the strip to the page that shows Play.
		game.Run("key Escape", "key Escape", "key Escape", "key Escape", "key Escape");
		Assert.Contains("[Button_Play]", game.Run("show LoadGameController/Comic"));
		Assert.Contains("no active object", game.Run("click LoadGameController/Comic/Buttons/Button_Play", "wait 7", "show LoadGameController"));

		// The restart keeps stored preferences, so this time no comic appears and the game loads
		// by itself.
		game.Restart();
		Assert.Contains("no active object", game.Run("wait 4.1", "show LoadGameController/Comic"));
		Assert.Contains("no active object", game.Run("wait 7", "show LoadGameController"));
	}

	[Fact]
	public void BackPastTheStripEndStartsGame()
	{
		Session game = new Session();
		game.Run("wait 4.1");
		for (int i = 0; i < 5; i++)
		{
			game.Run("key Escape");
		}
		Assert.Contains("Button_Play", game.Run("show LoadGameController/Comic"));
		Assert.Contains("no active object", game.Run("key Escape", "wait 7", "show LoadGameController"));
	}

	[Fact]
	public void BackAfterPlayStartsNoSecondLoad()
	{
		Session game = new Session();
		game.Run("wait 4.1", "key Escape", "key Escape", "key Escape", "key Escape", "key Escape");
		string started = game.Run("click LoadGameController/Comic/Buttons/Button_Play", "wait 1", "key Escape", "wait 7");
		// Only one session-start line appears, so the back press after Play began no second load.
		Assert.Single(started.Split('\n'), l => l.Contains("Flurry: session started"));
	}
}
