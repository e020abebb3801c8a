/// <summary>
/// The accessory kinds the shop tells apart, cast from CharacterAccessoryTypes.
/// </summary>
public enum AccessoryType
{
	Headwear = (int)CharacterAccessoryTypes.Headwear,
	Backpack = (int)CharacterAccessoryTypes.Backpack
}
