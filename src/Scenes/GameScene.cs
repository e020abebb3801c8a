/// <summary>
/// The Game scene, as code since no scene file can be written. Each issue adds what its scripts find.
/// </summary>
public static class GameScene
{
	public static void Load()
	{
	}
}
