/// <summary>
/// Explicit values 0 to 2 stay fixed even if members are reordered.
/// </summary>
public enum LogMode
{
    Prod = 0, 
    Distro = 1, 
    EditorMode = 2
}
