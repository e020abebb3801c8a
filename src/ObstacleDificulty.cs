/// <summary>
/// Obstacle difficulty levels, Easy, Medium, Hard, numbered from zero.
/// </summary>
public enum ObstacleDificulty
{
    Easy,
    Medium,
    Hard
}
