/// <summary>
/// Enemy animation names, from run through walkAway, numbered from zero.
/// </summary>
public enum EnemyAnimation
{
    run,
    jump,
    strafe_right,
    strafe_left,
    slide,
    death,
    grabHen,
    walkAway
}
