/*
 * Switches the scene's look and music as the player moves between landmark areas. Start builds a
 * table holding each landmark's sky plane placement, fog range, camera far clip, music and coin
 * visit limit, and then Init resets sky, fog and clip to fixed values. Each landmarkStateChange
 * call picks the new landmark from a collider pair. It then starts coroutines that ease the sky
 * plane and far clip toward the table values, hands fog to an InGameController routine, swaps the
 * music and logs timed analytics. The same table decides whether coins may go on a tile, using the
 * tile's landmark from PatchController and its visit count from MiniMapController.
 */
using UnityEngine;
using System;
using System.Collections;

public class LandmarksController : MonoBehaviour 
{
	/// <summary>
	/// Indexed by the integer value of a Landmarks member and filled in
	/// populateLandmarkAttributesArray, one entry per enum name.
	/// </summary>
	LandmarkAttributes[] landmarkAttributesArray;
	Landmarks currentLandmarkState;
	/// <summary>
	/// Sky plane local position and scale that Init applies; every landmark without its own values
	/// also uses them.
	/// </summary>
	Vector3 defaultSkyPosition = new Vector3(0, 39.21f, 90);
	Vector3 defaultSkyScale = new Vector3(10, 10.2f, 1);
	/// <summary>
	/// Captured from RenderSettings in Start before Init overwrites the fog, so it holds the
	/// scene's authored fog range.
	/// </summary>
	Vector2 defaultFogStartAndEnd;
	
	PlayerLandmarkCollider hPlayerLandmarkCollider;
	Transform tSkyPlane;
	/// <summary>
	/// Handle to the running sky move, kept so that a new move can stop the old one.
	/// </summary>
	Coroutine skyPlaneRoutine;

	PatchController hPatchController;
	MiniMapController hMiniMapController;
	SoundController hSoundController;
	InGameController hInGameController;

	void Start()
	{
		hPatchController = this.GetComponent<PatchController>();
		hMiniMapController = this.GetComponent<MiniMapController>();
		hSoundController = GameObject.Find("SoundManager").GetComponent<SoundController>();
		hInGameController = this.GetComponent<InGameController>();

		// This must be read before Init, which sets fog to 30 and 90;
		// populateLandmarkAttributesArray then copies this value into every entry.
		defaultFogStartAndEnd = new Vector2(RenderSettings.fogStartDistance, RenderSettings.fogEndDistance);
		
		populateLandmarkAttributesArray();

		Init();
	}
	
	/// <summary>
	/// Can be called again from outside to clear the current landmark and put sky, fog and far clip
	/// back to their starting values.
	/// </summary>
	public void Init()
	{
		tSkyPlane = GameObject.Find("MainCameraGroup/Main Camera/Sky").transform;
		
		currentLandmarkState = Landmarks.NoLandmark;
		tSkyPlane.localPosition = defaultSkyPosition;
		tSkyPlane.localScale = defaultSkyScale;
		RenderSettings.fogStartDistance = 30;
		RenderSettings.fogEndDistance = 90;
		Camera.main.farClipPlane = 200;

	}

	public void landmarkStateChange(LandmarkChange chagneInState)
	{
		Landmarks oldLandmarkState = currentLandmarkState; 
		// The change names two landmarks, and whichever is not the current one becomes current.
		// For example, if current is NoLandmark and the pair is (NoLandmark, ShahiFort), the new
		// state is ShahiFort; if current matches neither member, colliderOne is taken.
		Landmarks newLandmarkState = currentLandmarkState == chagneInState.colliderOne ? chagneInState.colliderOther : chagneInState.colliderOne;
		currentLandmarkState = newLandmarkState;

		LandmarkAttributes hTargetLandmark = landmarkAttributesArray[(int)newLandmarkState];
		// The previous entry is read only so that its music can be paused.
		LandmarkAttributes hPreviousLandmark = landmarkAttributesArray[(int)oldLandmarkState];

		changeSkyPosition( hTargetLandmark.skyPlanePosition, hTargetLandmark.skyPlaneScale );
		changeFogDistance( hTargetLandmark.fogStartAndEnd );
		changeClippingDistance( hTargetLandmark.cameraFarClipDistance );
		changeBackgroundMusic( hTargetLandmark.backgroundMusic, hPreviousLandmark.backgroundMusic );
		
		// Entering a real landmark starts a timed analytics event. Leaving one ends the timed
		// event under the old landmark's name, so a direct move between two landmarks does both.
		if(newLandmarkState!= Landmarks.NoLandmark)
		{
			AnalyticsController.LogEventWithDictionary(AnalyticsEvents.LandmarkStart.ToString(),new string[]{"Landmark Type"},new string[]{newLandmarkState.ToString()});
			AnalyticsController.LogEventWithDictionary(AnalyticsEvents.LandmarkTime.ToString(),new string[]{"Landmark Type"},new string[]{newLandmarkState.ToString()},true);
		}
		if(oldLandmarkState != Landmarks.NoLandmark)
		{
			AnalyticsController.EndTimedEvent(AnalyticsEvents.LandmarkTime.ToString(),new string[]{"Landmark Type"},new string[]{oldLandmarkState.ToString()});
		}

	}
	
	void changeClippingDistance(float givenClippingDistance)
	{
		// The coroutine is started by name so that StopCoroutine with the same name can halt an
		// ease that is still running toward an earlier distance.
		if(Camera.main.farClipPlane != givenClippingDistance)
		{
			StopCoroutine("changeCameraClippingDistance");
			StartCoroutine("changeCameraClippingDistance", givenClippingDistance);
		}
	}

	void changeFogDistance(Vector2 givenFogDistances)
	{
		if(RenderSettings.fogStartDistance != givenFogDistances.x || RenderSettings.fogEndDistance != givenFogDistances.y)
		{
			// Fog easing is delegated to InGameController's coroutine, which runs on this
			// component.
			StartCoroutine( hInGameController.changeInGameFog(givenFogDistances.x, givenFogDistances.y) );
		}
	}
	
	void changeSkyPosition(Vector3 givenSkyPosition, Vector3 givenSkyScale )
	{
		bool skyPositionChanged = true;
		// Uses exact vector equality, so any difference at all starts a new ease.
		if(tSkyPlane.localPosition == givenSkyPosition && tSkyPlane.localScale == givenSkyScale)
		{
			skyPositionChanged = false;
		}

		if(skyPositionChanged)
		{
			// A sky still moving toward the landmark left behind is stopped first.
			if(skyPlaneRoutine != null)
			{
				StopCoroutine(skyPlaneRoutine);
			}
			skyPlaneRoutine = StartCoroutine(moveSkyPlane(givenSkyPosition, givenSkyScale));
		}
	}

	void changeBackgroundMusic(Music musicToPlay, Music musicToPause)
	{
		// Nothing changes when both landmarks share a track, for example two entries left at
		// Music.Gameplay.
		if (musicToPlay != musicToPause)
		{
			hSoundController.pauseMusic(musicToPause);
			hSoundController.playMusic(musicToPlay);
		}
	}
	
	public IEnumerator changeCameraClippingDistance(float givenFarClipPlane)
	{
		while(true)
		{
			yield return new WaitForFixedUpdate();
			// Each fixed step closes a fraction deltaTime*2 of the remaining gap, so the change
			// slows as it nears the target. Once within 0.5 it snaps to the exact value. For
			// example, going from 100 toward 260 with deltaTime 0.02, the first step gives 100 +
			// 160*0.04 = 106.4.
			Camera.main.farClipPlane = Mathf.Lerp(Camera.main.farClipPlane, givenFarClipPlane, Time.deltaTime * 2 );
			if ( Mathf.Abs( Camera.main.farClipPlane - givenFarClipPlane) <= .5f)
			{

				Camera.main.farClipPlane = givenFarClipPlane;
				break;
			}
		}
		StopCoroutine("changeCameraClippingDistance");
	}
	
	public IEnumerator moveSkyPlane (Vector3 givenPosition, Vector3 givenScale)
	{
		while (true)
		{
			yield return new WaitForFixedUpdate();
			// Uses the same easing as the far clip, applied per axis. Scale z stays at 1, and the
			// finish check needs all five components within 0.5 before snapping to the exact
			// targets.
			float positionX = Mathf.Lerp(tSkyPlane.localPosition.x, givenPosition.x, Time.deltaTime * 2);
			float positionY = Mathf.Lerp(tSkyPlane.localPosition.y, givenPosition.y, Time.deltaTime * 2);
			float positionZ = Mathf.Lerp(tSkyPlane.localPosition.z, givenPosition.z, Time.deltaTime * 2);

			float scaleX = Mathf.Lerp(tSkyPlane.localScale.x, givenScale.x, Time.deltaTime * 2);
			float scaleY = Mathf.Lerp(tSkyPlane.localScale.y, givenScale.y, Time.deltaTime * 2);

			tSkyPlane.localPosition = new Vector3(positionX,positionY,positionZ);
			tSkyPlane.localScale = new Vector3(scaleX,scaleY,1);
			
			bool positionAchieved = Mathf.Abs(tSkyPlane.localPosition.x - givenPosition.x) <= .5f && Mathf.Abs(tSkyPlane.localPosition.y - givenPosition.y) <= .5f && Mathf.Abs(tSkyPlane.localPosition.z - givenPosition.z) <= .5f;;
			bool scaleAchieved = Mathf.Abs(tSkyPlane.localScale.x - givenScale.x) <= .5f && Mathf.Abs(tSkyPlane.localScale.y - givenScale.y) <= .5f;
			
			if ( positionAchieved && scaleAchieved)
			{
				tSkyPlane.localPosition = givenPosition;
				tSkyPlane.localScale = givenScale;
				break;
			}
		}
		StopCoroutine("moveSkyPlane");
	}
	
	public bool isCoinPlacementAllowedForTile(int tileRow, int tileColumn)
	{
		bool isPlacementAllowed = true;
		
		Landmarks landmarkTypeForTile = hPatchController.getPatchTileData(new ArrayIndex2D(tileRow, tileColumn)).landmarkAssociation;
		int explorationStatusForTile = hMiniMapController.getOneTimeExplorationStatusForTile(tileRow, tileColumn);
		// The tile's landmark indexes the attribute table. A negative limit means no cap;
		// otherwise the tile refuses coins once this run's visits exceed the limit. With the limit
		// of 2 used by both listed landmarks, visits 0 to 2 allow coins and 3 or more do not.
		int landmarkCurrencyLimit = landmarkAttributesArray[(int)landmarkTypeForTile].standardCurrencyVisitsLimit;
		
		if(landmarkCurrencyLimit < 0)
		{
			isPlacementAllowed = true;
		}
		else
		{
			if(explorationStatusForTile > landmarkCurrencyLimit)
			{
				isPlacementAllowed = false;
			}
		}
		
		return isPlacementAllowed;
	}
	
	void populateLandmarkAttributesArray()
	{
		// The array length follows the enum's name count, so each Landmarks value cast to int must
		// fall between 0 and count-1 for the lookups to work.
		int numberOfLandmarks = Enum.GetNames(typeof(Landmarks)).Length;
		landmarkAttributesArray = new LandmarkAttributes[numberOfLandmarks];
		for (int i = 0; i < numberOfLandmarks; i ++)
		{
			// Defaults are gameplay music, far clip 100, the default sky, the authored fog and a
			// limit of -1, which means unlimited coins.
			LandmarkAttributes hTempLandmarkAttributes = 
				new LandmarkAttributes(Music.Gameplay, 100, defaultSkyPosition, defaultSkyScale, defaultFogStartAndEnd, -1);
			
			hTempLandmarkAttributes.backgroundMusic = Music.Gameplay;
			hTempLandmarkAttributes.cameraFarClipDistance = 100;
			hTempLandmarkAttributes.skyPlanePosition = defaultSkyPosition;
			hTempLandmarkAttributes.skyPlaneScale = defaultSkyScale;
			hTempLandmarkAttributes.fogStartAndEnd = defaultFogStartAndEnd;
			hTempLandmarkAttributes.standardCurrencyVisitsLimit = -1;
			
			//Integer code for landmark is fixed at the moment.
			//  1 - Shahi Qila
			//  2 - Minar-e-Pakistan
			
			if(i == (int)Landmarks.ShahiFort)
			{
				hTempLandmarkAttributes.backgroundMusic = Music.ShahiFort;
				// Both listed landmarks push the sky plane farther out and make it larger, and
				// widen fog and far clip to 260.
				hTempLandmarkAttributes.cameraFarClipDistance = 260;
				hTempLandmarkAttributes.skyPlanePosition = new Vector3(-1.568003f, 105.208f, 250);
				hTempLandmarkAttributes.skyPlaneScale = new Vector3(22, 22.4f, 1);
				hTempLandmarkAttributes.fogStartAndEnd = new Vector2(180, 260);
				hTempLandmarkAttributes.standardCurrencyVisitsLimit = 2;
			}
			else if (i == (int)Landmarks.MinarePakistan)
			{
				hTempLandmarkAttributes.backgroundMusic = Music.MinarePakistan;
				hTempLandmarkAttributes.cameraFarClipDistance = 260;
				hTempLandmarkAttributes.skyPlanePosition = new Vector3(-1.568003f, 105.208f, 250);
				hTempLandmarkAttributes.skyPlaneScale = new Vector3(22, 22.4f, 1);
				hTempLandmarkAttributes.fogStartAndEnd = new Vector2(180, 260);
				hTempLandmarkAttributes.standardCurrencyVisitsLimit = 2;
			}
			
			landmarkAttributesArray[i] = hTempLandmarkAttributes;
		}
	}

	public Landmarks getCurrentLandmarkState()
	{
		return currentLandmarkState;
	}

	public Vector2 getDefaultFogStartAndEnd()
	{
		return defaultFogStartAndEnd;
	}
}
