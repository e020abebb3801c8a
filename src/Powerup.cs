/*
 * Power-up state: level count and current level, duration, cost and description arrays, start
 * time, active flag.
 */
using UnityEngine;

public struct Powerup
{
    public int levelCount;
    public int currentLevel;

    public float[] duration;
    public int[] upgradeCost;
    public string[] shopDescription;

   
    public float powerupStartTime;

    public bool isActive;
}
