/// <summary>
/// The current menu while none is open, as during a run.
/// </summary>
public static class MenuEnum
{
	public const Menus HIDDEN_NONE = (Menus)(-1);
}
