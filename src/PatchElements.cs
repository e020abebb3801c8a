/*
 * Groups the data for one patch: lists of obstacle and currency patterns, props, difficulty
 * settings and collectable markers.
 */
using UnityEngine;

public class PatchElements {
	
	public System.Collections.Generic.List<Obstacle>[] obstaclePatterns;
	public System.Collections.Generic.List<Currency>[] currencyPatterns;
	public System.Collections.Generic.List<Prop> propPattern;
		
	public Difficulty[] levelDesignDifficulty;	
	
	public CollectableElement[] collectableMarkers;
	
}
