using UnityEngine;

public enum TasksMenus
	{
	/// <summary>
	/// AchievementsTab is zero and Home two; values follow declaration order.
	/// </summary>
	AchievementsTab,
	Settings,
	Home
	}
