using UnityEngine;

public enum TasksMenus
	{
	/// <summary>
	/// Achievements is zero and TasksHome two; values follow declaration order.
	/// </summary>
	Achievements,
	Settings,
	TasksHome
	}
