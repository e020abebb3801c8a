/// <summary>
/// The prop kind that is only parked and placed, read where PropType declares it as Static.
/// </summary>
public static class PropTypes
{
	public const PropType Standby = PropType.Static;
}
