/// <summary>
/// Accessory kinds: Headwear is explicitly 0, Backpack follows as 1.
/// </summary>
public enum CharacterAccessoryTypes
{
    Headwear = 0,
    Backpack
}
