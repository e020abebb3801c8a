/// <summary>
/// Camera phases: starting, running, ending and revival, numbered from zero.
/// </summary>
public enum CameraModes
{
    Starting,
    Run,
    Ending,
    Revival
}
