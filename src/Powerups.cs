/*
 * Enum of powerup kinds, numbered from zero in declaration order.
 */
using UnityEngine;

public enum Powerups
	{
	Magnetism,
	MultiplierDoubler,
	RickshawRider,
	ChickenAway,
	Vermicelli,
	StandardCurrency,
	PremiumCurrency,
	DailyChallenge
	}
