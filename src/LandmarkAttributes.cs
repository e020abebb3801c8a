/*
 * Bundles the per-landmark scene settings (background music, camera far clip distance, sky plane
 * placement and scale, fog range, and a visit limit for standard currency) into one value that a
 * single constructor fills.
 */
using UnityEngine;

public struct LandmarkAttributes
{
	public Music backgroundMusic;
	public float cameraFarClipDistance;
	public Vector3 skyPlanePosition;
	public Vector3 skyPlaneScale;
	public Vector2 fogStartAndEnd;
	public int standardCurrencyVisitsLimit;

	public LandmarkAttributes( Music givenMusic, float givenFarClipDistance, Vector3 givenSkyPosition, Vector3 givenSkyScale, Vector2 givenFogStartAndEnd, int givenCurrencyVisitsLimit)
	{
		backgroundMusic = givenMusic;
		cameraFarClipDistance = givenFarClipDistance;
		skyPlanePosition = givenSkyPosition;
		skyPlaneScale = givenSkyScale;
		fogStartAndEnd = givenFogStartAndEnd;
		standardCurrencyVisitsLimit = givenCurrencyVisitsLimit;
	}
}
