/// <summary>
/// The Tasks screen's tabs.
/// </summary>
public enum AchievementsMenuTabs
{
	AchievementsTab = (int)TasksMenus.AchievementsTab,
	SettingsTab = (int)TasksMenus.Settings
}
