/// <summary>
/// Notification kinds: mission, daily challenge, daily challenge reward, from zero.
/// </summary>
public enum NotificationType
{
    Mission,
    DailyChallenge,
    DailyChallengeReward
}
