/// <summary>
/// Lists the mission goal kinds: score and distance targets, some with conditions such as no
/// jumping or no currency, power-up and headstart goals, lane-specific jumps and ducks, turns,
/// revives, Facebook, currency, stumble and collision goals, and menu and purchase actions. Values
/// are implicit from zero, so reordering members renumbers every later one.
/// </summary>
public enum MissionTypes
{
    Score,
    ScoreWithoutJumping,
    ScoreWithoutDuck,
    ScoreWithoutCurrency,
    ScoreWithoutPowerup,
    ScoreSingleRun,
    ScoreInChickenAway,
    ScoreInRickshawRider,

    NewHighScore,
   
    Distance,

    Powerups,
    MagnetismPowerup,
    MultiplierPowerup,
    RickshawRiderPowerup,

    RickshawWithoutCollision,

    Headstart,
    ScoreBooster,

    DailyChallenge,

    PuzzlePieceWhileSliding,
    PowerupWhileSliding,

    Jump,
    JumpRightLane,
    JumpLeftLane,
    JumpCenterLane,

    Duck,
    DuckRightLane,
    DuckLeftLane,
    DuckCenterLane,

    Dive, 

    TurnLeft,
    TurnRight,

    Revive,

    FacebookConnect,
    FacebookShareScore,

    StareMenuBeforeRun,

    StandardCurrency,
    PremiumCurrency,

    SpendStandardCurrency,

    StartGame,

    Stumble_SignBoard,
    Stumble_Car,
    Stumble_RoadDivider,
    Stumble_FoodCarts,

    Collide_SignBoard,
    Collide_Car,
    Collide_Truck,

    EscapeEnemy,
    
    Die,

    ViewCredits,
    ViewAchievements,

    BuySkin,
    BuyHeadstart,

    UpgradePowerup

}
