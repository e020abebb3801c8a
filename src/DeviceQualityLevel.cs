/// <summary>
/// The quality gates the props and obstacles compare getDeviceQualityLevel() with.
/// </summary>
public static class DeviceQualityLevel
{
	public const Quality Default = Quality.VeryLow;
	public const Quality Medium = Quality.Moderate;
	public const Quality High = Quality.Good;
}
