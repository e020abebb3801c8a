/*
 * Describes a character: ID, text, icon, costume skins, cost and ownership state.
 */
using UnityEngine;

public struct CharacterCharacter
{
    public int ID;
    public string name;
    public string description;
    public string iconName;
    public CharacterSkin[] costumes;
    public Reward cost;
    public OwnershipState ownershipState;
}
