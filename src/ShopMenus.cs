/*
 * Six shop menu identifiers, from Powerups as zero to Home as five.
 */
using UnityEngine;

public enum ShopMenus
	{
	Powerups,
	Utilities,
	IAPs,
	Costumes,
	Characters,
	Home
	}
