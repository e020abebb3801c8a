/// <summary>
/// Names the actions a callback can trigger: closing, Facebook posting and login, starting a run,
/// opening menus and shop tabs.
/// </summary>
public enum CallBackFunction
{
    close,
    PostScoreToFacebook,
    PostDailyChallengeCompletedToFacebook,
    LoginToFacebook,
    StartRun,
    ShowLeaderboard,
    ShowMissions,
    ShowDailyBonus,
    ShowAchievements,
    ShowSettings,

    ShowShopPowerupsTab,
    ShowShopUtilitiesTab,
    ShowShopIAPTab,
    ShowShopCostumes,
    ShowShopAccessories,

    ShowMap,
    TestNotification
}
