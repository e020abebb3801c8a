/// <summary>
/// Road patch shapes, from Straight through RightBranch, numbered from zero.
/// </summary>
public enum PatchTypes
{
    Straight,
    Left,
    Right,
    T,
    LeftBranch,
    RightBranch
}
