/*
 * An obstacle's name with its position, rotation and scale as Vector3s.
 */
using UnityEngine;

public struct Obstacle
{
    public string name;
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;
}
