/*
 * Position, rotation and scale of one collectable as Vector3 values.
 */
using UnityEngine;

public struct CollectableElement
{
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;
}
