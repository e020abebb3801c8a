/*
 * Prefab references assigned in the Inspector for patch rows, obstacles, props, currencies,
 * challenges, powerups and markers, with no behaviour of its own.
 */
using UnityEngine;

public class PrefabsHolder : MonoBehaviour 
{
	public PatchGridRow[] patchTileRow;
	
	public GameObject[] obstacles;
	public GameObject[] props;
	
	public GameObject standaryCurrency;
	public GameObject premiumCurrency;
	public GameObject dailyChallenge;
	
	public GameObject[] powerups;

	public GameObject collectableMarker;
}
