/*
 * Declares the prop kinds and two plain data structs: one prop's name with its position, rotation
 * and scale, and a pool of prop clones with their controllers, locations and an index.
 */
using UnityEngine;

public enum PropType
	{
	Static,
	Animated,
	Billboard,
	Moving,
	Effects,
	AdBillboards
	}

public struct Prop
	{
	public string		name;
	public Vector3		position;
	public Vector3		rotation;
	public Vector3		scale;
	}

public struct PropSpool
	{
	public GameObject[]			propClones;
	public bool					isActive;
	public int					spoolIndex;
	public PropType				type;
	public PropElement[]		propController;
	public ArrayIndex2D[]		location;
	}
