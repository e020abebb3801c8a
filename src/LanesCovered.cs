/*
 * Lane coverage counts One, Two, Three, whose values are 0 to 2.
 */
using UnityEngine;

public enum LanesCovered 
{
    One,
    Two,
    Three
}
