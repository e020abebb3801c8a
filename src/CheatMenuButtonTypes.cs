/// <summary>
/// Cheat menu button kinds, including currency, speed and notification tests.
/// </summary>
public enum CheatMenuButtonTypes
{
    BackButton,
    StandardCurrency,
    PremiumCurrency,
    MaximumSpeedStart,
    NotificationRegisterTwoButton,
    NotificationRegisterOneButton,
    NotificationPull,
    NotificationAction,
    EmptyButton
}
