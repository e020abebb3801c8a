/*
 * Parallel arrays of puzzle piece objects with their position, rotation, scale.
 */
using UnityEngine;

public struct DailyChallengePuzzlePieces
{
    public GameObject[] pieces;
    public Vector3[] position;
    public Quaternion[] rotation;
    public Vector3[] scale;
}
