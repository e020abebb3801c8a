/// <summary>
/// Pause menu choices: Resume is 0, MainMenu is 1.
/// </summary>
public enum PauseMenuEvents
{
    Resume,
    MainMenu
}
