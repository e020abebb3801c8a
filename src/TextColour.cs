/*
 * Three 32-bit colours: the top and bottom of a gradient, plus an outline.
 */
using UnityEngine;

public struct TextColour
	{
	public Color32		gradientTop;
	public Color32		gradientBottom;
	public Color32		outline;
	}
