/// <summary>
/// What MenuScript.iResumeGameState asks of the run; 0 asks nothing.
/// </summary>
public enum GameStates
{
	GameStateNone,
	GameStateResume
}
