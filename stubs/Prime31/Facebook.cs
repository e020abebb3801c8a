// Stand-in for Prime31's Facebook plug-in. There is no Facebook here: sign-in succeeds, the session
// is kept until logout, shares succeed, and the friends' scores are read from friends.txt beside it
// (name;score), with the player's own posted score among them. The events the code subscribes to
// are raised by these calls, as the plug-in would after the answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.StandIn;

namespace Prime31
{
	public class P31Error
	{
	}

	public class FacebookMeResult
	{
		public string username;
	}

	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action<string> shareDialogSucceededEvent;
		public static event Action<P31Error> shareDialogFailedEvent;

		internal static void raiseSessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
		internal static void raiseShareDialogSucceeded(string postId) { if (shareDialogSucceededEvent != null) shareDialogSucceededEvent(postId); }
	}

	public static class FacebookCombo
	{
		internal static bool sessionValid;
		internal static int shares;

		public static bool isSessionValid()
		{
			return sessionValid;
		}

		public static void loginWithReadPermissions(string[] permissions)
		{
			sessionValid = true;
			Engine.Out.WriteLine("Facebook: logged in (" + string.Join(", ", permissions) + ")");
			FacebookManager.raiseSessionOpened();
		}

		public static void logout()
		{
			sessionValid = false;
			Engine.Out.WriteLine("Facebook: logged out");
		}

		public static void showFacebookShareDialog(Dictionary<string, object> parameters)
		{
			shares++;
			Engine.Out.WriteLine("Facebook: shared " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
			FacebookManager.raiseShareDialogSucceeded("post_" + shares);
		}
	}

	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		// The scores of the player's friends, by name, as Facebook would answer them.
		internal readonly Dictionary<string, int> scores = new Dictionary<string, int>();
		internal string username = "Player";

		// A new start knows the friends in friends.txt and no score of the player's.
		internal void readFriends()
		{
			scores.Clear();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Prime31", "friends.txt")))
			{
				string[] fields = line.Split(';');
				scores[fields[0]] = int.Parse(fields[1]);
			}
		}

		public void checkSessionValidityOnServer(Action<bool> completionHandler)
		{
			completionHandler(FacebookCombo.sessionValid);
		}

		// The Graph API's answer, highest score first: {"data":[{"user":{"id","name"},"score":N}]}.
		public void getScores(string userId, Action<string, object> onComplete)
		{
			var rows = scores.OrderByDescending(s => s.Value).Select((s, i) => new Dictionary<string, object> { { "user", new Dictionary<string, string> { { "id", i.ToString() }, { "name", s.Key } } }, { "score", s.Value } });
			onComplete(null, JsonSerializer.Serialize(new Dictionary<string, object> { { "data", rows.ToList() } }));
		}

		// The player's score, kept under the player's name; the answer says whether it was taken.
		public void postScore(int score, Action<bool> completionHandler)
		{
			scores[username] = score;
			Engine.Out.WriteLine("Facebook: score " + score + " posted");
			completionHandler(FacebookCombo.sessionValid);
		}

		public void getMe(Action<string, FacebookMeResult> completionHandler)
		{
			completionHandler(null, new FacebookMeResult { username = username });
		}
	}
}
