/// <summary>
/// Names the analytics event kinds, grouped by the inline comments into device stats, app launch
/// and session length, run stats, shop and menu interaction, purchases, player stumbles and
/// revives, power-up purchases, upgrades, use and pickups, leaderboard and map events, in-app
/// purchase steps, collision attribution, player actions, patch spawns, landmark timing and
/// notification events. No member has an explicit value, so each takes its position from zero in
/// declaration order, DeviceQuality being 0. Inserting or reordering members therefore changes the
/// number of every later member wherever these values are kept or compared as integers.
/// </summary>
public enum AnalyticsEvents
{
    //Device Stats
    DeviceQuality,
    DeviceName,
    BuildVersion,
    FrameRate,

    AppLaunch,

    //Run Stats
    RunStart,
    RunPaused,
    RunEnd,
    RunTime,
    RunDistance,

    AppSessionLength,

    //Interaction with Shop
    ShopOpened,
    TasksOpened,
    ChallengesOpened,
    CharactersMenuOpened,

    CharacterBought,
    CostumeBought,
    AccessoryBought,

    CoinsCollected,

    //Player Stats
    Stumble,

    Revive,

    //Powerups
    HeadstartPurchase,
    ScoreBoosterPurchase,

    //DailyChallenge
    DailyChallengeCompleted,

    MagnetismUpgrade,
    MultiplierDoublerUpgrade,
    RickshawRiderUpgrade,
    ChickenAwayUpgrade,
    VermicelliUpgrade,

    MultiplierIncrement,

    HeadstartUsed,
    ScoreBoosterUsed,

    MissionSkip,

    AchievementRewardCollected,

    FacebookConnected,
    FacebookConnectRewarded,
    GCGSConnected,
    FacebookPostSuccessful,
    TwitterScorePost,

    //Power-ups collection
    MagnetismPickup,
    MultiplierPickup,
    RickshawRiderPickup,
    ChickenAwayPickup,
    VermicelliPickup,

    //Leaderboards
    LeaderboardOpened,
    HighScore,

    //Map interaction
    MapOpened,

    //LandmarksCompleted
    MapCompletedAllTime,
    MapCompletedOneTime,

    //IAP
    IAPPopupDisplayed,
    IAPPopupBuyButton,
    IAPPopupCancelButton,
    IAPSuccessful,
    IAPCancelled,

    //Collision Attribution
    CollisionCar,
    CollisionCart,
    CollisionMotorcycle,
    CollisionRickshaw,
    CollisionRoadDivider,
    CollisionScooter,
    CollisionSignBoard,
    CollisionTruck,

    //SheedaActions

    PlayerJump,
    PlayerDuck,
    PlayerTurn,
    PlayerDive,

    //Patch Analytics
    PatchSpawn,

    //Landmark Seen
    LandmarkStart,
    LandmarkTime,

    //Notification Events
    NotificationClicked,
    SendRegistrationCallback,
    RegistrationSucessfull
}
