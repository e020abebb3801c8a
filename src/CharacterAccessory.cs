/// <summary>
/// Describes an accessory: skin ID, ID, text, cost, ownership, icon, types, and low- and mid-poly
/// mesh paths.
/// </summary>
public struct CharacterAccessory
{
     public int skinID;
     public int ID;
     public string name;
     public string description;
     public Reward cost;
     public OwnershipState ownershipState;
     public string iconName;
     public CharacterAccessoryTypes[] type;
     
     public string[] meshPathLowPoly;
     public string[] meshPathMidPoly;

}
