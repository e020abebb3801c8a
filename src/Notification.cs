/*
 * A notification's description text paired with its NotificationType.
 */
using UnityEngine;

public struct Notification
{
    public string description;
    public NotificationType type;

}
