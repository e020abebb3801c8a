/// <summary>
/// Two ChickenAway states: spawning coins, or stopping, numbered from zero.
/// </summary>
public enum ChickenAwayStates
{
    SpawnCoins,
    StopChickenAway
}
