using UnityEngine;

/// <summary>
/// Marks the player's collider that the landmark boundaries react to.
/// </summary>
public class PlayerLandmarkCollider : MonoBehaviour
{
}
