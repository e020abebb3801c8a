/// <summary>
/// Numbered from zero. Inserting a menu renumbers every menu after it.
/// </summary>
public enum Menus
{
    MainMenu,
    PauseMenu,
    GameOverMenu_0,
    GameOverMenu_1,
    Shop,
    ChallengesMenu,
    Revive,
    Tasks,
    IAP_Popup,
    Message_Popup,
    ExitGame_Popup,
    MiniMap,
    CheatMenu,
    GenericPopup,

    // Other names the scripts read for the same menus.
    OpeningSet = MainMenu,
    MenuPause = PauseMenu,
    Pause = GameOverMenu_1,
    Challenges = ChallengesMenu,
    MenuMiniMap = MiniMap
}
