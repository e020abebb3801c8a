/// <summary>
/// Lanes signed around zero: Left is -1, Center 0, Right 1.
/// </summary>
public enum Lanes
{
    Left = -1, 
    Center = 0, 
    Right = 1
}
