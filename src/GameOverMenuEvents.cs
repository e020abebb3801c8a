/// <summary>
/// Game over menu choices, from MainMenu through MiniMap, from zero.
/// </summary>
public enum GameOverMenuEvents
{
    MainMenu,
    Play,
    Next,
    MiniMap
}
