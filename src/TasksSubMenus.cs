/// <summary>
/// The Tasks screen's home panel, shown before a tab.
/// </summary>
public enum TasksSubMenus
{
	AchievementsMenu = (int)TasksMenus.Home
}
