/// <summary>
/// Three notification icon choices, icon1 to icon3, valued 0 to 2.
/// </summary>
public enum NotificationIcons
{
    icon1,
    icon2,
    icon3
}
