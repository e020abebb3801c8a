/*
 * Plain data holder for pooled currency clones, their elements, their locations and an index.
 */
using UnityEngine;

public struct StandardCurrencySpool
	{
	public GameObject[]			currencyClones;
	public CurrencyElement[]	hCurrencyElement;
	public ArrayIndex2D[]		location;
	public int					spoolIndex;
	}
