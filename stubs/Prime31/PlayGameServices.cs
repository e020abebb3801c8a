// Stand-in for Prime31's Google Play Games plug-in. There is no Google Play here: sign-in succeeds,
// and the scores and achievements sent are kept and printed.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace Prime31
{
	public static class PlayGameServices
	{
		internal static bool signedIn;
		internal static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		internal static readonly Dictionary<string, int> achievementSteps = new Dictionary<string, int>();
		internal static readonly HashSet<string> unlockedAchievements = new HashSet<string>();

		public static void attemptSilentAuthentication()
		{
			authenticate();
		}

		public static void authenticate()
		{
			signedIn = true;
			Engine.Out.WriteLine("Google Play: signed in");
		}

		public static bool isSignedIn()
		{
			return signedIn;
		}

		public static void showLeaderboard(string leaderboardId)
		{
			Engine.Out.WriteLine("Google Play: leaderboard " + leaderboardId + " shown");
		}

		public static void submitScore(string leaderboardId, long score, string scoreTag = "")
		{
			long best;
			scores[leaderboardId] = scores.TryGetValue(leaderboardId, out best) ? System.Math.Max(best, score) : score;
			Engine.Out.WriteLine("Google Play: score " + score + " to " + leaderboardId);
		}

		/// <summary>
		/// showsCompletionNotification is ignored here, so no unlock pop-up appears as it does on
		/// Google Play.
		/// </summary>
		public static void unlockAchievement(string achievementId, bool showsCompletionNotification = true)
		{
			unlockedAchievements.Add(achievementId);
			Engine.Out.WriteLine("Google Play: achievement " + achievementId + " unlocked");
		}

		public static void incrementAchievement(string achievementId, int numSteps)
		{
			int steps;
			// Steps only add up here and never unlock the achievement, unlike Google Play, which
			// unlocks an incremental achievement once its steps reach the total.
			achievementSteps[achievementId] = (achievementSteps.TryGetValue(achievementId, out steps) ? steps : 0) + numSteps;
			Engine.Out.WriteLine("Google Play: achievement " + achievementId + " +" + numSteps + " steps");
		}
	}
}

namespace UnityEngine.StandIn
{
	public static partial class Engine
	{
		// The plug-ins keep their state in the program's memory: a new start begins without it.
		static void ResetServices()
		{
			Prime31.PlayGameServices.signedIn = false;
			Prime31.PlayGameServices.scores.Clear();
			Prime31.PlayGameServices.achievementSteps.Clear();
			Prime31.PlayGameServices.unlockedAchievements.Clear();
			Prime31.FacebookCombo.sessionValid = false;
			Prime31.Facebook.instance.readFriends();
		}
	}
}
