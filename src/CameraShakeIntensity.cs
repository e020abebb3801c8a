/// <summary>
/// Three camera shake strengths, Low through High, numbered from zero.
/// </summary>
public enum CameraShakeIntensity
{
    Low,
    Medium,
    High
}
