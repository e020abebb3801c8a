/// <summary>
/// Game over triggers: Hit, Death and Revive, numbered from zero.
/// </summary>
public enum GameOverEvent
{
    Hit,
    Death,
    Revive
} 
