/// <summary>
/// The Tasks home's buttons, in the order of its button array.
/// </summary>
public enum TasksMenuButtons
{
	Achievements,
	Settings,
	Back
}
