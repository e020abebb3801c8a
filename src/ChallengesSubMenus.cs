/// <summary>
/// The Challenges screen's home panel and tabs.
/// </summary>
public enum ChallengesSubMenus
{
	MissionsTabs = (int)ChallengesMenus.Missions,
	DailyBonusTab = (int)ChallengesMenus.DailyChallenge,
	LeaderboardMenu = (int)ChallengesMenus.Leaderboard,
	MissionsMenu = (int)ChallengesMenus.Home
}
