/// <summary>
/// Ways to pass an obstacle: jump, slide, either, or strafe.
/// </summary>
public enum ObstacleType
{
    JumpOnly,
    SlideOnly,
    JumpAndSlide,
    StrafeOnly
}
