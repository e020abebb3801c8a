#pragma warning disable

using UnityEngine;

///////////////////////////////////////////////////////////////////
///
/// This file contains helping classes to figure out which tile 
/// to Spawn/Despawn and when, since its a huge world.
/// 
/// Soo along with grid along Z-Axis, we have array along X-Axis
/// 
///////////////////////////////////////////////////////////////////

/// <summary>
/// stores grid data along X-Axis
/// </summary>
[System.Serializable]
public class PatchGridRow
{
    /// <summary>
    /// One row of tile objects, indexed by column, forming a grid that spans the X axis.
    /// </summary>
    public GameObject[] column;
}

/// <summary>
/// just to store 2D arrays indexes
/// </summary>
public struct ArrayIndex2D
{
    public int row;
    public int column;

    /// <summary>
    /// x becomes row and y becomes column, in that order.
    /// </summary>
    public ArrayIndex2D(int x, int y)
    {
        row = x;
        column = y;
    }
}
