/// <summary>
/// Data file kinds, from achievements through social rewards, numbered from zero.
/// </summary>
public enum DataFiles
{
    Achievements,
    Missions,
    Powerups,
    LoadingTips,
    DailyChallengeRewards,
    IAP,
    CharacterSkins,
    CharacterAccessories,
    UIText,
    Credits,
    SocialRewards
}
