/// <summary>
/// The shop's tabs.
/// </summary>
public enum ShopMenuTabs
{
	PowerupTabGoodies = (int)ShopMenus.Powerups,
	PowerupTabUtility = (int)ShopMenus.Utilities,
	IAPTabFreebies = (int)ShopMenus.IAPs,
	CostumesTab = (int)ShopMenus.Costumes
}
