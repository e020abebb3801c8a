/*
 * Serializable record of one character skin: identity, display text, cost, mesh and texture, and
 * ownership state; ToString prints only ID, name and ownership state.
 */
using System;
using UnityEngine;

[Serializable]
public struct CharacterSkin
{
	public int				ID;
	public string			name;
	public string			idleAnimName;
	public string			description;
	public string 			iconName;
	public Reward			cost;
	public bool				isCharacter;
	public int				characterID;
	public CharacterMeshes 	eMesh;
	public string			sTextureName;
	public Texture2D		tTexture;
	public OwnershipState 	ownershipState;

	public override string ToString()
	{
		return "ID = " + ID +
				 " \nname = " + name + 
				 " \nownershipState = " + ownershipState + " \n";
	}
}
