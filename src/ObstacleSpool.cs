/*
 * Obstacle clones grouped with their locations, movement controllers, moving flag and index.
 */
using UnityEngine;

public struct ObstacleSpool
{
    public GameObject[] obstacleClones;
    public bool isMovingObstacle;
    public ArrayIndex2D[] location;
    public MovingObstacleController[] movementController;
    public int spoolIndex;
}
