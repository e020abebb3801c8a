/// <summary>
/// The pause menu's buttons, in the order of its button array; the tabs run from Achievements to
/// PauseLeaderboards.
/// </summary>
public enum PauseMenuButtons
{
	PauseBack,
	PauseResume,
	PauseMaps,
	Achievements,
	PauseLeaderboards
}
