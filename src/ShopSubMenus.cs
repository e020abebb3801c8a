/// <summary>
/// The shop's home panel, shown before a tab.
/// </summary>
public enum ShopSubMenus
{
	MenuTabs = (int)ShopMenus.Home
}
