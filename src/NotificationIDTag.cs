/// <summary>
/// Tags naming notification kinds: cheat menu, high scores, friend comparisons, rewards, version
/// updates, Facebook shares.
/// </summary>
public enum NotificationIDTag
{
    CheatMenuNotification,

    NewHighScore,

    FriendBeatUser,
    UserBeatFriend,

    AchievementRewardUncollected,

    VersionUpdated,

    FacebookShareRewardMessage,
    FacebookShareForDailyChallengeCompletion
}
