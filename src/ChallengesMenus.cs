/// <summary>
/// Sections of the challenges menu, plus Home, numbered from zero.
/// </summary>
public enum ChallengesMenus
{
    Missions,
    DailyChallenge,
    Leaderboard,
    Home
}
