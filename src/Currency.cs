/*
 * Position, rotation and scale of one currency item as Vector3s.
 */
using UnityEngine;

public struct Currency
{
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;
}
