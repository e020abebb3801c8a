using UnityEngine;

/// <summary>
/// A utility row of the shop: how many of its utility the player owns.
/// </summary>
public class ShopUtilityScript : MonoBehaviour
{
	public Utilities utility;

	private UILabel uilOwned;

	public void updateOwnedUtility()
	{
		if (uilOwned == null)
		{
			uilOwned = transform.Find("Text_Owned").GetComponent<UILabel>();
		}
		uilOwned.text = "Owned: " + PlayerPrefs2.getInt("UtilityOwned_" + utility);
	}
}
