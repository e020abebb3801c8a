/// <summary>
/// Three difficulty levels, Easy, Medium, Hard, numbered from zero.
/// </summary>
public enum Difficulty
{
    Easy,
    Medium,
    Hard
}
