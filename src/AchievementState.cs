/// <summary>
/// Names the three progress states an achievement can be in.
/// </summary>
public enum AchievementState
{
    Active,
    Completed,
    RewardCollected
}
