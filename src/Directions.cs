/// <summary>
/// Four compass directions, North, South, East, West, numbered from zero.
/// </summary>
public enum Directions
{
    North, 
    South,
    East,
    West
}
