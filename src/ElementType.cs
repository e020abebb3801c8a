/// <summary>
/// Element kinds: Currency is 0 and Powerup is 1.
/// </summary>
public enum ElementType
{
    Currency, 
    Powerup
}
