/*
 * Five ordered quality levels, with VeryLow as zero and the default value.
 */
using UnityEngine;

public enum Quality
{
	VeryLow, Low, Moderate, Good, VeryGood
}
