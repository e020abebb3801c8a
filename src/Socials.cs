/*
 * Social reward kinds, plus a reward amount flagged as premium currency or not.
 */
using UnityEngine;

public enum SocialRewards
	{
	FacebookLogin
	}

public struct Reward
	{
	public int		amount;
	public bool		premiumCurrencyReward;
	}
