/// <summary>
/// Every menu and popup screen, including two game-over menus, from zero.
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
    GenericPopup
}
