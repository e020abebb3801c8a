/// <summary>
/// Characters a notification can show, from Sheeda on, numbered from zero.
/// </summary>
public enum NotificationCharacters
{
    Sheeda,
    Chicken,
    Sister,
    Friend,
    SheedasDad,
    SheedasMom
}
