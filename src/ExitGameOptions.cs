/// <summary>
/// Exit-game popup answers: Yes is 0, No is 1.
/// </summary>
public enum ExitGameOptions
{
    Yes,
    No
}
