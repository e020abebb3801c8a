/// <summary>
/// GUI sounds; ButtonTap is the only member, with value 0.
/// </summary>
public enum GUISounds
{
    ButtonTap
}
