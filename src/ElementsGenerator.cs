using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class ElementsGenerator : MonoBehaviour
{
	private PatchController hPatchController; // Reference to the PatchController script
	private PatchElements[,] patchElements; // Reference to the objects that should be placed on the road patches
	public int obstaclePatternIndex = -1; // If different than -1, this variable will force the patchElements script to use the obstacle pattern with the matching index
	
	private PowerupController hPowerupController; // Reference to the PowerupController script
	
	private GameController hGameController; // Reference to the GameController script
	private PlayerController hPlayerController; // Reference to the PlayerController script
	private InGameController hInGameController; // Reference to the InGameController script
	private LandmarksController hLandmarksController; // Reference to the LandmarksController script
	private SpecialOccasionsController hSpecialOccasionsController;
	
	private const float difficultyTimeThreshold = 4f; // Rate at which the difficulty setting can be altered
	private const int iElementsRandomizedIterations = 20; // Number of random picks used to choose the collectable element
	
	public GameObject[] obstaclePrefabs; // Prefab obstacle gameobjects that can be placed in the level
	public GameObject[] propPrefabs; // Prefab prop gameobjects that can be placed in the level
	public GameObject[] powerupPrefabs; // Prefab powerup gameobjects that can be handled by the player
	private readonly int[] powerupDefaultProbabilities = {10, 10, 10, 10, 10, 0, 8, 25}; // The default (neutral) chances for powerups to spawn
	public GameObject standardCurrencyPrefab; // Prefab for the standard currency
	public GameObject premiumCurrencyPrefab; // Prefab for the premium currency
	public GameObject dailyChallengePrefab; // The prefab used to open the daily challenge
	
	private Transform tPlayer;
	
	private GameObject collectableElementSpool; // Object used to place a collectable element at the right location determined by the Patch script. There can only be one at the time.
	private int[] powerupFrequency; // Array that keeps track of the frequency chance of powerup types showing up
	private bool bCollectablePlaced; // Flag that allows the script to be aware if a collectabe is already in play
	
	private int ChickenAwaySpawnState = 0; // Current state of the ChickenAway power-up spawn: 0 idle, 1 spawn, 2 populate, 3 configure lane, 4 stop
	
	private int PopulatePatchRoutineState = 0; // Current state of the PopulatePatchRoutine
	private enum PopulatePatchRoutineStates { NotPopulating, DequeueQueuedPatch, UnpackingPatchElements, PopulatingPatch, CompletedPatchPopulation }; // States the PopulatePatchRoutine can take
	
	private Queue<ArrayIndex2D> patchToPopulateList; // Queue list of patches to be populated 
	
	private StandardCurrencySpool standardCurrencySpool; // Reference to the array of currency gameobjects
	private int resetStandardCurrencyIndex; // Index to keep track of the element being reset for each fixed update
	
	private ObstacleSpool[] obstacleSpool; // Reference to the array of obstacle gameobjects
	private int resetObstacleIndex; // Index to keep track of the element being reset for each fixed update
	
	private PropSpool[] propSpool; // Reference to the array of prop gameobjects
	private int resetPropIndex; // Index to keep track of the element being reset for each fixed update
	
	private GameObject elementsGroup; // Gameobject that will contain all the currency and obstacle prefab clones
	private GameObject obstaclesGroup; // Empty parent group for obstacles
	private GameObject propsGroup; // Empty parent group for props
	
	private int DifficultyState = 0; // Current difficulty state, which is used to alter the difficulty percentage in FixedUpdate()
	private enum DifficultyStates { Standby, IncreaseDifficulty, DecreaseDifficulty, FixedDifficulty }; // This enum keeps track of the different game states can be
	private float difficultyStartTime;
	
	private float currentDifficultyPrecentage; // Difficult percentage that's used to determine what pattern to choose from each tile
	
	public struct LevelPatterns
	{
	    public int index; // Index of the tile pattern
        public Difficulty difficulty; // Level design difficulty of the tile pattern
	}
	
	void Start( )
	{
		hPatchController = GameObject.Find("Player").GetComponent<PatchController>( );
		hPowerupController = GameObject.Find ("Player").GetComponent<PowerupController>();
		hGameController = GameObject.Find ("Player").GetComponent <GameController>();
		hPlayerController = GameObject.Find ("Player").GetComponent <PlayerController>();
		hInGameController = GameObject.Find ("Player").GetComponent <InGameController>();
		hLandmarksController = GameObject.Find ("Player").GetComponent <LandmarksController>();
		hSpecialOccasionsController = GameObject.Find("Player").GetComponent <SpecialOccasionsController>();
				
		tPlayer = GameObject.Find ("Player").transform;
		
		patchElements = new PatchElements[hPatchController.getTotalPatchTileRows(), hPatchController.getTotalPatchTileColums()];
		patchToPopulateList = new Queue<ArrayIndex2D>();
		
		TextAsset xmlAsset;
		MemoryStream memoryStream;
		XmlReader xmlReader;
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(PatchElements));
		for(int x = 0; x < hPatchController.getTotalPatchTileRows(); x++)
		{
			for(int y = 0; y < hPatchController.getTotalPatchTileColums(); y++)
			{
				patchElements[x, y] = null;
				// Tile files are optional. A null entry means the tile has no pattern data.
				xmlAsset = Resources.Load<TextAsset>("LevelEditor/TilePatterns" + x + "-" + y);
				if(xmlAsset != null)
				{
					memoryStream = new MemoryStream(xmlAsset.bytes);
		    		xmlReader = XmlReader.Create(memoryStream);
					patchElements[x, y] = xmlSerializer.Deserialize(xmlReader) as PatchElements;
					memoryStream.Close();
					xmlReader.Close();
				}
			}
		}

		resetObstacleIndex = 0;
		resetPropIndex = 0;
		resetStandardCurrencyIndex = 0;
		
		elementsGroup = new GameObject();
		elementsGroup.transform.name = "ElementsGroup";
		
		obstaclesGroup = GameObject.Find("Obstacles");
		
		propsGroup = new GameObject();
        propsGroup.transform.name = "Props";
		
		powerupFrequency = new int[Enum.GetValues(typeof(Powerups)).Length];
		
		initializeSpools();
		
		Init();
	}
	
	void Init( )
	{
		ChickenAwaySpawnState = 0;
		PopulatePatchRoutineState = (int) PopulatePatchRoutineStates.NotPopulating;
		difficultyStartTime = 0;
		DifficultyState = (int) DifficultyStates.Standby;
		currentDifficultyPrecentage = 0;
		
		collectableElementSpool = null;
		setCollectablePlaced(false);
		
		for(int i = 0; i < powerupFrequency.Length; i++)
		{
			// This needs powerupDefaultProbabilities to have at least as many entries as the
			// Powerups enum. A longer enum throws here.
			powerupFrequency[i] = powerupDefaultProbabilities[i];
		}
		
		// The first cleanup runs after 5 s and then every 0.3 s. Restart cancels it first so Init
		// does not stack a second repeat.
		InvokeRepeating("resetUnusedElements", 5f, 0.3f);
	}
	
	public void Restart( )
	{
		CancelInvoke("resetUnusedElements");
		StopCoroutine("populatePatchRoutine");
		
		// All clones must be parked before Init clears collectableElementSpool. Otherwise the
		// Destroy inside would lose its reference.
		resetAllElementsSpools();
		
		Init();
	}
	
	public void launchGame( )
	{
		DifficultyState = (int) DifficultyStates.IncreaseDifficulty;
	}
	
	private void initializeSpools( )
	{
		obstacleSpool = new ObstacleSpool[obstaclePrefabs.Length];
		ObstacleProperties propertyTmp;
		for(int i = 0; i < obstaclePrefabs.Length; i++)
		{
			propertyTmp = obstaclePrefabs[i].GetComponent<ObstacleProperties>();
			// ObstacleSpool is a value type stored in an array, so the fields are written in place
			// through the index. Copying an element to a local would lose the writes.
			obstacleSpool[i].obstacleClones = new GameObject[propertyTmp.spoolSize];
			obstacleSpool[i].location = new ArrayIndex2D[propertyTmp.spoolSize];
			obstacleSpool[i].spoolIndex = 0;
			if(obstaclePrefabs[i].GetComponent<MovingObstacleController>())
			{
				obstacleSpool[i].isMovingObstacle = true;
				obstacleSpool[i].movementController = new MovingObstacleController[propertyTmp.spoolSize];
			}
			else
			{
				obstacleSpool[i].isMovingObstacle = false;
			}
			
			for(int j = 0; j < propertyTmp.spoolSize; j++)
			{
				GameObject prefabToInstantiate = obstaclePrefabs[i];
				if(obstaclePrefabs[i].GetComponent<ObstacleProperties>().specialOccasionSubstituteGameObject != null && hSpecialOccasionsController.isOccasionActive(obstaclePrefabs[i].GetComponent<ObstacleProperties>().substituteGameObjectDates))
				{
					prefabToInstantiate = obstaclePrefabs[i].GetComponent<ObstacleProperties>().specialOccasionSubstituteGameObject;
				}
				obstacleSpool[i].obstacleClones[j] = Instantiate(prefabToInstantiate);
				obstacleSpool[i].obstacleClones[j].transform.parent = obstaclesGroup.transform;
				// New clones start at the parking height y = 1000 with location (-1,-1), meaning
				// unused.
				obstacleSpool[i].obstacleClones[j].transform.position = new Vector3(0f, 1000f, 0f);
				obstacleSpool[i].obstacleClones[j].transform.rotation = Quaternion.identity;
				obstacleSpool[i].obstacleClones[j].transform.localScale = new Vector3(1f, 1f, 1f);
				if(obstacleSpool[i].isMovingObstacle)
				{
					obstacleSpool[i].movementController[j] = obstacleSpool[i].obstacleClones[j].GetComponent<MovingObstacleController>();
				}
				obstacleSpool[i].location[j].row = -1;
				obstacleSpool[i].location[j].column = -1;
			}
		}
		
		CurrencyElement currencyElementTmp = standardCurrencyPrefab.GetComponent<CurrencyElement>();
		standardCurrencySpool = new StandardCurrencySpool();
		standardCurrencySpool.currencyClones = new GameObject[currencyElementTmp.spoolSize];
		standardCurrencySpool.hCurrencyElement = new CurrencyElement[currencyElementTmp.spoolSize];
		standardCurrencySpool.location = new ArrayIndex2D[currencyElementTmp.spoolSize];
		for(int i = 0; i < currencyElementTmp.spoolSize; i++)
		{
			standardCurrencySpool.currencyClones[i] = Instantiate(standardCurrencyPrefab);
			standardCurrencySpool.currencyClones[i].transform.parent = elementsGroup.transform;
			standardCurrencySpool.currencyClones[i].transform.position = new Vector3(0f, 1000f, 0f);
			standardCurrencySpool.currencyClones[i].transform.rotation = Quaternion.identity;
			standardCurrencySpool.currencyClones[i].transform.localScale = new Vector3(1f, 1f, 1f);
			standardCurrencySpool.hCurrencyElement[i] = standardCurrencySpool.currencyClones[i].GetComponent<CurrencyElement>();
			standardCurrencySpool.location[i].row = -1;
			standardCurrencySpool.location[i].column = -1;
		}
		standardCurrencySpool.spoolIndex = 0;
		
		Quality currentQuality = hGameController.getDeviceQualityLevel();
		PropProperties propertyOfPropTmp;
		propSpool = new PropSpool[propPrefabs.Length];
		for(int i = 0; i < propPrefabs.Length; i++)
		{
			propertyOfPropTmp = propPrefabs[i].GetComponent<PropProperties>();
			
			// Props above the device quality get no clones. isActive false must be checked before
			// any access to propClones.
			if(currentQuality >= propertyOfPropTmp.quality)
			{
				propSpool[i].propClones = new GameObject[propertyOfPropTmp.spoolSize];
				propSpool[i].location = new ArrayIndex2D[propertyOfPropTmp.spoolSize];
				propSpool[i].spoolIndex = 0;
				propSpool[i].type = propertyOfPropTmp.type;
				propSpool[i].isActive = true;
				
				if(propSpool[i].type != PropType.Static)
				{
					propSpool[i].propController = new PropElement[propertyOfPropTmp.spoolSize];
				}
				
				for(int j = 0; j < propertyOfPropTmp.spoolSize; j++)
				{
					GameObject prefabToInstantiate = propPrefabs[i];
					if(propPrefabs[i].GetComponent<PropProperties>().specialOccasionSubstituteGameObject != null && hSpecialOccasionsController.isOccasionActive(propPrefabs[i].GetComponent<PropProperties>().substituteGameObjectDates))
					{
						prefabToInstantiate = propPrefabs[i].GetComponent<PropProperties>().specialOccasionSubstituteGameObject;
					}
					propSpool[i].propClones[j] = Instantiate(prefabToInstantiate);
					propSpool[i].propClones[j].transform.parent = propsGroup.transform;
					propSpool[i].propClones[j].transform.position = new Vector3(0f, 1000f, 0f);
					propSpool[i].propClones[j].transform.rotation = Quaternion.identity;
					propSpool[i].propClones[j].transform.localScale = new Vector3(1f, 1f, 1f);
					if(propSpool[i].type != PropType.Static)
					{
						propSpool[i].propController[j] = propSpool[i].propClones[j].GetComponent<PropElement>();
						propSpool[i].propController[j].Init();
						propSpool[i].location[j].row = -1;
						propSpool[i].location[j].column = -1;
						// Animated props start inactive. Static props stay active and are only
						// parked.
						propSpool[i].propClones[j].SetActive(false);
					}
					else
					{
						propSpool[i].location[j].row = -1;
						propSpool[i].location[j].column = -1;
					}
				}
			}
			else
			{
				propSpool[i].isActive = false;
			}
		}
	}
	
	private void resetAllElementsSpools( )
	{
		for(int i = 0; i < obstacleSpool.Length; i++)
		{	
			for(int j = 0; j < obstacleSpool[i].obstacleClones.Length; j++)
			{
				ArrayIndex2D location = obstacleSpool[i].location[j];
				if(location.row == -1 || location.column == -1)
				{
					continue;
				}
				if(obstacleSpool[i].obstacleClones[j].transform.position.y != 1000f)
				{
					obstacleSpool[i].obstacleClones[j].transform.position = new Vector3(0f, 1000f, 0f);
					if(obstacleSpool[i].isMovingObstacle && obstacleSpool[i].obstacleClones[j].activeInHierarchy)
					{
						obstacleSpool[i].obstacleClones[j].SetActive(false);
					}
				}
				obstacleSpool[i].location[j] = new ArrayIndex2D(-1, -1);
			}
		}
		
		for(int i = 0; i < propSpool.Length; i++)
		{
			if(!propSpool[i].isActive)
			{
				continue;
			}
			for(int j = 0; j < propSpool[i].propClones.Length; j++)
			{
				ArrayIndex2D location = propSpool[i].location[j];
				if(location.row == -1 || location.column == -1)
				{
					continue;
				}
				if(propSpool[i].propClones[j].transform.position.y != 1000f)
				{
					propSpool[i].propClones[j].transform.position = new Vector3(0f, 1000f, 0f);
				}
				propSpool[i].location[j] = new ArrayIndex2D(-1, -1);
				if(propSpool[i].type != PropType.Static && propSpool[i].propClones[j].activeInHierarchy)
				{
					propSpool[i].propController[j].stopAnimation();
					propSpool[i].propClones[j].SetActive(false);
				}
			}
		}
		
		ArrayIndex2D Location;
		for(int i = 0; i < standardCurrencySpool.location.Length; i++)
		{
			Location = standardCurrencySpool.location[i];
			if(Location.row == -1 || Location.column == -1)
			{
				continue;
			}
			if(standardCurrencySpool.currencyClones[i].transform.position.y != 1000f)
			{
				standardCurrencySpool.currencyClones[i].transform.position = new Vector3(0f, 1000f, 0f);
			}
			standardCurrencySpool.location[i] = new ArrayIndex2D(-1, -1);
			if(standardCurrencySpool.currencyClones[i].activeInHierarchy)
			{
				standardCurrencySpool.currencyClones[i].SetActive(false);
			}
		}
		
		if(collectableElementSpool != null)
		{
			Destroy(collectableElementSpool);
		}
	}
	
	public void setPlayerCharacterReferenceForCurrencyUnits( GameObject playerChar )
	{
		for(int i = 0; i < standardCurrencySpool.currencyClones.Length; i++)
		{
			standardCurrencySpool.hCurrencyElement[i].setPlayerCharacterReference(playerChar);
		}
	}
	
	void FixedUpdate( )
	{
		// Only one patch is populated at a time. The routine starts only from DequeueQueuedPatch,
		// and the state moves forward to block a second start.
		if(PopulatePatchRoutineState == (int) PopulatePatchRoutineStates.DequeueQueuedPatch)
		{
			if(patchToPopulateList.Count != 0)
			{
				ArrayIndex2D patchIndex = patchToPopulateList.Dequeue();
				// A patch already gone from the track is dropped from the queue. The state stays
				// at DequeueQueuedPatch, so the next entry is tried on the following step.
				if(hPatchController.isPatchInstantiated(patchIndex))
				{
					StartCoroutine("populatePatchRoutine", patchIndex);
					PopulatePatchRoutineState = (int) PopulatePatchRoutineStates.UnpackingPatchElements;
				}
			}
			else
			{
				PopulatePatchRoutineState = (int) PopulatePatchRoutineStates.NotPopulating;
			}
		}
		
		// Queued patches keep being started while paused. Only the difficulty clock stops.
		if(hInGameController.isGamePaused())
		{
			return;
		}
		
		// Difficulty state. The difficulty percentage rises up to 100 and falls back to 70 over time.
		if(DifficultyState == (int) DifficultyStates.IncreaseDifficulty)
		{
			// The difficulty moves 1 point every 4 seconds. Going from 0 to 100 takes about 400
			// seconds, and each full swing between 100 and 70 after that takes about 120 seconds.
			if(Time.time - difficultyStartTime >= difficultyTimeThreshold)
			{
				currentDifficultyPrecentage+=1;
				difficultyStartTime = Time.time;
			}
			
			if(currentDifficultyPrecentage >= 100)
			{
				DifficultyState = (int) DifficultyStates.DecreaseDifficulty;
			}
		}
		else if(DifficultyState == (int) DifficultyStates.DecreaseDifficulty)
		{	
			if(Time.time - difficultyStartTime >= difficultyTimeThreshold)
			{
				currentDifficultyPrecentage--;
				difficultyStartTime = Time.time;
			}
			
			if(currentDifficultyPrecentage <= 70)
			{
				DifficultyState = (int) DifficultyStates.IncreaseDifficulty;
			}
		}
	}
	
	public float getDifficultyPercentage( )
	{
		float difficulty = 0;
		
		// Headstart and RickshawRider force the easiest patterns. currentDifficultyPrecentage
		// keeps its own value underneath.
		if(hPlayerController.isHeadstartActive( ) || hPowerupController.isPowerupActive(Powerups.RickshawRider))
		{
			// Don't modify the difficulty: this function stays at the initialized 0 value that represents the easiest state possible
			return difficulty;
		}
		
		difficulty = currentDifficultyPrecentage;
		
		return difficulty;
	}
	
	public void enqueuePatchToPolulate( int x, int y )
	{
		patchToPopulateList.Enqueue(new ArrayIndex2D(x, y));
		if(PopulatePatchRoutineState == (int) PopulatePatchRoutineStates.NotPopulating)
		{
			PopulatePatchRoutineState = (int) PopulatePatchRoutineStates.DequeueQueuedPatch;
		}
	}
		
	private IEnumerator populatePatchRoutine( ArrayIndex2D patchIndex )
	{
		int x = 0;
		int y = 0;
		int currencyCount = 0;
		int currencyIndex = 0;
		int obstacleCount = 0;
		int obstacleIndex = 0;
		int propCount = 0;
		int propIndex = 0;
		int patternIndex = 0;
		int[] patchTypeCount = new int[Enum.GetValues(typeof(Difficulty)).Length];
		for(int i = 0; i < patchTypeCount.Length; i++)
		{
			patchTypeCount[i] = 0;
		}
		
		PopulatePatchRoutineState = (int) PopulatePatchRoutineStates.UnpackingPatchElements;
		while(true)
		{
			yield return new WaitForEndOfFrame();
			
			if(PopulatePatchRoutineState == (int) PopulatePatchRoutineStates.UnpackingPatchElements)
			{
				x = patchIndex.row;
				y = patchIndex.column;
				if(patchElements[x, y] == null)
				{
					ProdDebug.Log("No file found for: " + x + ", " + y, LogMode.Prod);
				}
				// A missing file or a file with no obstacle patterns leaves patternIndex at 0 and
				// the obstacle and currency counts at 0. Props are still read, but only if the
				// file exists.
				if(patchElements[x, y] == null || patchElements[x, y].obstaclePatterns.Length == 0)
				{
					ProdDebug.Log("No obstacles found on: " + x + ", " + y, LogMode.Prod);
				}
				else
				{
					
					// A forced index is honoured only when it exists in this tile's patterns.
					// Otherwise difficulty-based choice is used.
					if(obstaclePatternIndex >= 0 && patchElements[x, y].obstaclePatterns.Length - 1 >= obstaclePatternIndex)
					{
						patternIndex = obstaclePatternIndex;
					}
					else
					{
						LevelPatterns[] levelPatterns = new LevelPatterns[patchElements[x, y].obstaclePatterns.Length];
						LevelPatterns temp = new LevelPatterns();
						
						for(int i = 0; i < levelPatterns.Length; i++)
						{
							levelPatterns[i].index = i;
							levelPatterns[i].difficulty = patchElements[x, y].levelDesignDifficulty[i];
							// This cast requires every stored difficulty to be a valid Difficulty
							// value, or the index falls outside patchTypeCount.
							patchTypeCount[(int) levelPatterns[i].difficulty]++;
						}
						
						// Sort for-loop so that we obtain an array sorted from the easiest to the hardest pattern
						for(int i = 0; i < levelPatterns.Length; i++)
						{
							for(int j = 0; j < levelPatterns.Length - 1; j++)
							{
								if(levelPatterns[j].difficulty > levelPatterns[j+1].difficulty)
								{
									temp = levelPatterns[j];
									levelPatterns[j] = levelPatterns[j+1];
									levelPatterns[j+1] = temp;
								}
							}
						}
						
						// Calculate the pattern to use, based on the current difficulty precentage
						patternIndex = Mathf.RoundToInt(getDifficultyPercentage() * (levelPatterns.Length - 1) / 100f);
						
						// The pick is widened to one step on each side. Random.Range(int,int)
						// excludes its upper bound, so indexMax is set one past the highest
						// allowed index.
						int indexMin = (patternIndex == 0) ? patternIndex : patternIndex - 1;
						// At the top index, +1 keeps the range from going past the last pattern.
						// Example with 5 patterns and patternIndex 4: Range(3,5) gives 3 or 4.
						int indexMax = (patternIndex == (levelPatterns.Length - 1)) ? patternIndex + 1 : patternIndex + 2;
						
						// Pattern index is randomized for flexibility, then mapped back to the stored order
						patternIndex = levelPatterns[UnityEngine.Random.Range(indexMin, indexMax)].index;
					}
					
					currencyCount = patchElements[x, y].currencyPatterns[patternIndex].Count;
					obstacleCount = patchElements[x, y].obstaclePatterns[patternIndex].Count;
					placeCollectableOnPatch(patchElements[x ,y].collectableMarkers[patternIndex], patchIndex);
					
					ProdDebug.setPatchParameters(patternIndex, patchElements[x, y].levelDesignDifficulty[patternIndex]);
					ProdDebug.Log("Elements Pattern Generated: " + patternIndex, LogMode.Prod);
					if(patchElements[x, y].collectableMarkers[patternIndex].position == Vector3.zero)
					{
						ProdDebug.Log("Element Marker Error on (" + patchIndex.row + "," + patchIndex.column + "). Level: " + patternIndex, LogMode.EditorMode);
					}
				}
				
				if(patchElements[x, y] == null || patchElements[x, y].propPattern.Count == 0)
				{
					ProdDebug.Log("No props found on: " + x + ", " + y, LogMode.Prod);
				}
				else
				{
					propCount = patchElements[x, y].propPattern.Count;
				}
				
				// Clear currency from tiles that can't have coins
				if(!hLandmarksController.isCoinPlacementAllowedForTile(x, y))
				{
					currencyCount = 0;
				}
				
				PopulatePatchRoutineState = (int) PopulatePatchRoutineStates.PopulatingPatch;
			}
			else if(PopulatePatchRoutineState == (int) PopulatePatchRoutineStates.PopulatingPatch)
			{
				// Loop used to avoid using WaitForEndOfFrame for each currency or obstacle unit placed
				// If they can't be placed all within one frame, they will be distributed over multiple frames
				for(int i = 0; i < 8; i++)
				{
					if(obstacleIndex < obstacleCount)
					{
						// Lower quality devices only place units while ChickenAway and headstart are inactive or expiring
						if(hGameController.getDeviceQualityLevel() <= Quality.Moderate && isPowerupExpiring(Powerups.ChickenAway) && isHeadstartExpiring( ))
						{
							placeObstacleOnPatch(patchElements[x, y].obstaclePatterns[patternIndex][obstacleIndex++], patchIndex);
						}
						else if(hGameController.getDeviceQualityLevel() > Quality.Moderate)
						{
							placeObstacleOnPatch(patchElements[x, y].obstaclePatterns[patternIndex][obstacleIndex++], patchIndex);
						}
					}
					if(currencyIndex < currencyCount)
					{
						// Lower quality devices only place units while ChickenAway and headstart are inactive or expiring
						if(hGameController.getDeviceQualityLevel() <= Quality.Moderate && isPowerupExpiring(Powerups.ChickenAway) && isHeadstartExpiring( ))
						{
							placeCurrencyOnPatch(patchElements[x, y].currencyPatterns[patternIndex][currencyIndex++], patchIndex);
						}
						else if(hGameController.getDeviceQualityLevel() > Quality.Moderate)
						{
							placeCurrencyOnPatch(patchElements[x, y].currencyPatterns[patternIndex][currencyIndex++], patchIndex);
						}
					}
					if(propIndex < propCount)
					{
						placePropOnPatch(patchElements[x, y].propPattern[propIndex++], patchIndex);
					}
					
					if(obstacleIndex == obstacleCount && currencyIndex == currencyCount && propIndex == propCount)
					{
						break;
					}
				}
				
				if(obstacleIndex == obstacleCount && currencyIndex == currencyCount && propIndex == propCount)
				{
					PopulatePatchRoutineState = (int) PopulatePatchRoutineStates.CompletedPatchPopulation;
				}
			}
			else if(PopulatePatchRoutineState == (int) PopulatePatchRoutineStates.CompletedPatchPopulation)
			{
				break;
			}
		}
		
		// The routine stops itself by breaking out of the loop. Resetting the state to
		// DequeueQueuedPatch lets FixedUpdate start the next queued patch.
		StopCoroutine("populatePatch");
		PopulatePatchRoutineState = (int) PopulatePatchRoutineStates.DequeueQueuedPatch;
	}
	
	private bool isPowerupExpiring( Powerups type)
	{
		if(!hPowerupController.isPowerupActive(type))
		{
			return true;
		}
		else if(hPowerupController.isPowerupActive(type) && hPowerupController.getPowerupProgressPercentage(type) >= 90)
		{
			return true;
		}
		
		return false;
	}
	
	private bool isHeadstartExpiring( )
	{
		if(!hPlayerController.isHeadstartActive())
		{
			return true;
		}
		else if(hPlayerController.getHeadstartProgressPercentage() >= 90)
		{
			return true;
		}
		
		return false;
	}
	
	private void resetUnusedElements( )
	{
		// Cleanup runs only while no patch is being populated, so it never frees clones that a
		// running population is placing.
		if(PopulatePatchRoutineState != ((int) PopulatePatchRoutineStates.NotPopulating))
		{
			return;
		}
		
		// Each call clears one obstacle type and one prop type in full, but only one currency
		// slot. Every 0.3 s it moves on to the next type or slot in a round.
		for(int i = 0; i < obstacleSpool[resetObstacleIndex].obstacleClones.Length; i++)
		{
			ArrayIndex2D location = obstacleSpool[resetObstacleIndex].location[i];
			if(location.row == -1 || location.column == -1)
			{
				continue;
			}
			// A clone is freed only once its patch is no longer instantiated. Placed clones are
			// never reused while their patch exists.
			if(!hPatchController.isPatchInstantiated( location ))
			{
				// y = 1000 is the parking height for unused clones, so the position is written
				// only when the clone is not already there.
				if(obstacleSpool[resetObstacleIndex].obstacleClones[i].transform.position.y != 1000f)
				{
					obstacleSpool[resetObstacleIndex].obstacleClones[i].transform.position = new Vector3(0f, 1000f, 0f);
					if(obstacleSpool[resetObstacleIndex].isMovingObstacle && obstacleSpool[resetObstacleIndex].obstacleClones[i].activeInHierarchy)
					{
						obstacleSpool[resetObstacleIndex].obstacleClones[i].SetActive(false);
					}
				}
				obstacleSpool[resetObstacleIndex].location[i] = new ArrayIndex2D(-1, -1);
			}
		}
		
		// Increase counter for next set to be reset. Accounts for overflow.
		resetObstacleIndex++;
		if(resetObstacleIndex == obstaclePrefabs.Length)
		{
			resetObstacleIndex = 0;
		}
		
		if(propSpool[resetPropIndex].isActive)
		{
			for(int i = 0; i < propSpool[resetPropIndex].propClones.Length; i++)
			{
				ArrayIndex2D location = propSpool[resetPropIndex].location[i];
				if(location.row == -1 || location.column == -1)
				{
					continue;
				}
				if(!hPatchController.isPatchInstantiated(location) )
				{
					if(propSpool[resetPropIndex].propClones[i].transform.position.y != 1000f)
					{
						propSpool[resetPropIndex].propClones[i].transform.position = new Vector3(0f, 1000f, 0f);
					}
					propSpool[resetPropIndex].location[i] = new ArrayIndex2D(-1, -1);
					if(propSpool[resetPropIndex].propClones[i].activeInHierarchy && propSpool[resetPropIndex].type != PropType.Static)
					{
						propSpool[resetPropIndex].propController[i].stopAnimation();
						propSpool[resetPropIndex].propClones[i].SetActive(false);
					}
				}
			}
		}
		
		// Increase counter for next set to be reset. Accounts for overflow.
		resetPropIndex++;
		if(resetPropIndex == propPrefabs.Length)
		{
			resetPropIndex = 0;
		}
		
		ArrayIndex2D currencyLocation = standardCurrencySpool.location[resetStandardCurrencyIndex];
		if(currencyLocation.row != -1 && currencyLocation.column != -1)
		{
			if(!hPatchController.isPatchInstantiated(currencyLocation))
			{
				if(standardCurrencySpool.currencyClones[resetStandardCurrencyIndex].transform.position.y != 1000f)
				{
					standardCurrencySpool.currencyClones[resetStandardCurrencyIndex].transform.position = new Vector3(0f, 1000f, 0f);
				}
				standardCurrencySpool.location[resetStandardCurrencyIndex] = new ArrayIndex2D(-1, -1);
				if(standardCurrencySpool.currencyClones[resetStandardCurrencyIndex].activeInHierarchy)
				{
					standardCurrencySpool.currencyClones[resetStandardCurrencyIndex].SetActive(false);
				}
			}
		}
		
		// Increase counter for next set to be reset. Accounts for overflow.
		resetStandardCurrencyIndex++;
		if(resetStandardCurrencyIndex == standardCurrencySpool.currencyClones.Length)
		{
			resetStandardCurrencyIndex = 0;
		}
	}
	
	public void CleanupStandardCurrencyFromPatch(int givenRow, int givenColumn)
	{
		int unitsCleaned = 0;
		
		for(int j = 0; j < standardCurrencySpool.currencyClones.Length; j++)
		{
			ArrayIndex2D location = standardCurrencySpool.location[j];
			if(location.row == givenRow && location.column == givenColumn)
			{
				standardCurrencySpool.currencyClones[j].transform.position = new Vector3(0f, 1000f, 0f);
				standardCurrencySpool.currencyClones[j].transform.rotation = Quaternion.identity;
				standardCurrencySpool.location[j] = new ArrayIndex2D(-1, -1);
				unitsCleaned++;
			}
		}
	}
	
	private void placeObstacleOnPatch( Obstacle obstacle, ArrayIndex2D patchIndex )
	{
		for(int i = 0; i < obstaclePrefabs.Length; i++)
		{
			// Find the right prefab
			if(obstaclePrefabs[i].name == obstacle.name)
			{
				// From the spool, find the first free element
				for(int j = 0; j < obstacleSpool[i].obstacleClones.Length; j++)
				{
					// A slot counts as free when its recorded patch is not instantiated. That
					// includes the (-1,-1) slots, assuming isPatchInstantiated is false for them.
					if(!hPatchController.isPatchInstantiated(obstacleSpool[i].location[j]))
					{
						obstacleSpool[i].spoolIndex = j;
						break;
					}
				}
				// If no slot is free, spoolIndex keeps its previous value, and that clone is moved
				// away from where it stood.
				obstacleSpool[i].obstacleClones[obstacleSpool[i].spoolIndex].transform.position = Math2.pruneSmallValues(obstacle.position);
				obstacleSpool[i].obstacleClones[obstacleSpool[i].spoolIndex].transform.eulerAngles = Math2.pruneSmallValues(obstacle.rotation);
				obstacleSpool[i].obstacleClones[obstacleSpool[i].spoolIndex].transform.localScale = Math2.pruneSmallValues(obstacle.scale);
				if(obstacleSpool[i].isMovingObstacle)
				{
					obstacleSpool[i].movementController[obstacleSpool[i].spoolIndex].Init();
				}
				obstacleSpool[i].location[obstacleSpool[i].spoolIndex] = patchIndex;
				break;
			}
		}
	}
	
	private void placeCurrencyOnPatch( Currency unit, ArrayIndex2D patchIndex )
	{
		for(int i = 0; i < standardCurrencySpool.currencyClones.Length; i++)
		{
			// As with obstacles, a full spool reuses the last spoolIndex and pulls an existing
			// coin off its patch.
			if(!hPatchController.isPatchInstantiated(standardCurrencySpool.location[i]))
			{
				standardCurrencySpool.spoolIndex = i;
				break;
			}
		}
		
		standardCurrencySpool.hCurrencyElement[standardCurrencySpool.spoolIndex].Init();
		if(hPowerupController.isPowerupActive(Powerups.ChickenAway))
		{
			standardCurrencySpool.hCurrencyElement[standardCurrencySpool.spoolIndex].setChickenReference(hPlayerController.getPlayerHen());
		}
		standardCurrencySpool.currencyClones[standardCurrencySpool.spoolIndex].transform.position = Math2.pruneSmallValues(unit.position);
		standardCurrencySpool.currencyClones[standardCurrencySpool.spoolIndex].transform.localScale = Math2.pruneSmallValues(unit.scale);
		standardCurrencySpool.location[standardCurrencySpool.spoolIndex] = patchIndex;
	}
	
	private void placePropOnPatch( Prop prop, ArrayIndex2D patchIndex )
	{
		for(int i = 0; i < propPrefabs.Length; i++)
		{
			// Find the right prefab
			if(propSpool[i].isActive && propPrefabs[i].name == prop.name)
			{
				// From the spool, find the first free element
				for(int j = 0; j < propSpool[i].location.Length; j++)
				{
					if(!hPatchController.isPatchInstantiated(propSpool[i].location[j]))
					{
						propSpool[i].spoolIndex = j;
						break;
					}
				}
				
				SpecialOccasions occConfig = propPrefabs[i].GetComponent<PropProperties>().dateSensitivity;
				// Date-limited props are left where they are when their occasion is off, yet the
				// slot is still marked as used by this patch.
				if(hSpecialOccasionsController.isOccasionActive(occConfig))
				{
					propSpool[i].propClones[propSpool[i].spoolIndex].transform.position = Math2.pruneSmallValues(prop.position);
					propSpool[i].propClones[propSpool[i].spoolIndex].transform.eulerAngles = Math2.pruneSmallValues(prop.rotation);
					propSpool[i].propClones[propSpool[i].spoolIndex].transform.localScale = Math2.pruneSmallValues(prop.scale);
					if(propSpool[i].type != PropType.Static)
					{
						if(!propSpool[i].propClones[propSpool[i].spoolIndex].activeInHierarchy)
						{
							propSpool[i].propClones[propSpool[i].spoolIndex].SetActive(true);
						}
						propSpool[i].propController[propSpool[i].spoolIndex].playAnimation();
					}
				}
				propSpool[i].location[propSpool[i].spoolIndex] = patchIndex;
				
				break;
			}
		}
	}
	
	public void placeCollectableOnPatch( CollectableElement element, ArrayIndex2D patchIndex )
	{
		// Check if there's no collectable object and that no power-up has previously been activated and that there's no Head Start active
		if(!hPowerupController.isPowerupActive() && !isCollectablePlaced() && !hPlayerController.isHeadstartActive())
		{
			// Allow random picking out of current powerup probabilities
			int[] tmpPowerupFrequency = new int[powerupFrequency.Length];
			for(int i = 0; i < tmpPowerupFrequency.Length; i++)
			{
				tmpPowerupFrequency[i] = powerupFrequency[i];
			}
			
			// Avoid this powerup type spawning in sideways patches
			if(hPatchController.getPatchTileData(patchIndex).orientationType == PatchTypes.Left ||
				hPatchController.getPatchTileData(patchIndex).orientationType == PatchTypes.Right ||
				hPatchController.getPatchTileData(patchIndex).orientationType == PatchTypes.T)
			{
				tmpPowerupFrequency[(int) Powerups.ChickenAway] = 0;
			}
			
			// Avoid daily challenges to be randomly chosen from the generator
			if(!hPowerupController.isDailyChallengeActive( ))
			{
				// Entry 7 is the daily challenge slot. Its weight counts only while a daily
				// challenge is active.
				tmpPowerupFrequency[(int) Powerups.DailyChallenge] = 0;
			}
			
			int totalSum = 0;
			int index = -1;
			int[] valueMarkers = new int[tmpPowerupFrequency.Length];
			int[] pickCounter = new int[tmpPowerupFrequency.Length];
			
			for(int i = 0; i < tmpPowerupFrequency.Length; i++)
			{
				pickCounter[i] = 0;
				int tmpIndex = ((i - 1) < 0) ? 0 : i - 1;
				
				// totalSum is the running total of the weights, so it ends where valueMarkers ends.
				totalSum += tmpPowerupFrequency[i];
				// valueMarkers holds running totals, so entry j owns the range [valueMarkers[j-1],
				// valueMarkers[j]). For j = 0 the read of valueMarkers[0] is still the zero the
				// array started with.
				valueMarkers[i] = valueMarkers[tmpIndex] + tmpPowerupFrequency[i];
			}
			
			System.Random randomizer = new System.Random();
			
			// Twenty weighted draws are tallied and the most-drawn entry wins. This makes the
			// result lean toward the heaviest weights more than a single draw would.
			for(int i = 0; i < iElementsRandomizedIterations; i++)
			{
				// Random.Next(totalSum) returns a value from 0 to totalSum-1, so every slot gets
				// its whole range.
				int randomValue = randomizer.Next(totalSum);
				for(int j = 0; j < valueMarkers.Length; j++)
				{
					int tmpMarker = (j == 0) ? 0 : valueMarkers[j-1];
					if(randomValue >= tmpMarker && randomValue < valueMarkers[j])
					{
						pickCounter[j]++;
						break;
					}
				}
			}
			
			int maxValue = -1;
			for(int i = 0; i < tmpPowerupFrequency.Length; i++)
			{
				// The >= means a tie goes to the highest index. If every count is zero, the last
				// entry wins, so index is never left at -1 here.
				if(pickCounter[i] >= maxValue)
				{
					maxValue = pickCounter[i];
					index = i;
				}
			}
			
			// Overwrite index if daily challenge is active
			if(hPowerupController.isDailyChallengeActive())
			{
				index = (int) Powerups.DailyChallenge;
			}
			
			GameObject tmpPrefabToSpawn = null;
			// The draw loop always sets an index, so this early return only matters if the loop is
			// ever skipped.
			if(index < 0)
			{
				return;
			}
			else if(index < powerupPrefabs.Length)
			{
				tmpPrefabToSpawn = powerupPrefabs[index];
			}
			else if(index == (int) Powerups.DailyChallenge)
			{
				tmpPrefabToSpawn = dailyChallengePrefab;
			}
			else if(index == (int) Powerups.PremiumCurrency)
			{
				tmpPrefabToSpawn = premiumCurrencyPrefab;
			}
			
			// Special occasion object substitution
			if(tmpPrefabToSpawn != null)
			{
				PowerupElement symbolConfig = tmpPrefabToSpawn.GetComponent<PowerupElement>();
				// Only the first storage folder whose dates are active and that holds at least one
				// object is used. Later folders are ignored.
				if(symbolConfig.specialOccasionPowerUpObjectsArray.Length > 0)
				{
					for(int storageFoldersIndex = 0; storageFoldersIndex < symbolConfig.specialOccasionPowerUpObjectsArray.Length; storageFoldersIndex++ )
					{
						if(hSpecialOccasionsController.isOccasionActive(symbolConfig.specialOccasionPowerUpObjectsArray[storageFoldersIndex].activeDates))
						{
							if(symbolConfig.specialOccasionPowerUpObjectsArray[storageFoldersIndex].powerUpObjectsArray.Length > 0)
							{
								int rngElement = UnityEngine.Random.Range(0, symbolConfig.specialOccasionPowerUpObjectsArray[storageFoldersIndex].powerUpObjectsArray.Length); // choose from the substitute symbols of the first active storage folder
								tmpPrefabToSpawn = symbolConfig.specialOccasionPowerUpObjectsArray[storageFoldersIndex].powerUpObjectsArray[rngElement]; // substitute the randomly selected symbol
								break;
							}
						}
					}
				}
				collectableElementSpool = Instantiate(tmpPrefabToSpawn);
			}
			
			// Only one collectable exists at a time. The flag set below blocks more placements
			// until setCollectablePlaced(false) is called, whether from Init or from outside this
			// class.
			collectableElementSpool.transform.parent = elementsGroup.transform;
			collectableElementSpool.transform.position = element.position;
			collectableElementSpool.transform.eulerAngles = element.rotation;
			collectableElementSpool.transform.localScale = new Vector3(1f, 1f, 1f);
			setCollectablePlaced(true);
			
			ProdDebug.Log("Collectable Element Placed: " + (Powerups) index, LogMode.Prod);
		}
	}
	
	public IEnumerator spawnChickenAwayCurrencyUnits( )
	{
		PatchController.Patch nextPatch = null;
		Vector3 nextMidNodePosition = Vector3.zero;
		Vector3 currentUnitVector = Vector3.zero;
		Vector3 spawnPosition = Vector3.zero;
		float laneOffset = hPlayerController.getLanePositionThreshold();
		
		int laneChangeCounter = UnityEngine.Random.Range(5,10);
		int laneChangeIndex = 0;
		int currentLane = 0;
		
		ChickenAwaySpawnState = 1;
		while(true)
		{
			yield return new WaitForFixedUpdate();
			
			if(ChickenAwaySpawnState == 1)
			{
				nextPatch = hPatchController.getNextPatch();
				currentUnitVector = hPlayerController.getCurrentForwardUnitVector();
				// Initial three spaces
				spawnPosition = tPlayer.position + currentUnitVector * 4.5f * 3f;
				nextMidNodePosition = nextPatch.tMidNode.position;
				ChickenAwaySpawnState = 2;
			}
			else if(ChickenAwaySpawnState == 2)
			{
				// Coins are laid every 4.5 units, and spawning starts 3 steps (13.5 units) ahead
				// of the player.
				spawnPosition += currentUnitVector * 4.5f;
				spawnPosition = new Vector3(spawnPosition.x, PowerupController.flightHeight, spawnPosition.z);
				laneChangeIndex++;
				
				Currency unit;
				// The (z, 0, x) vector offsets sideways from the forward direction. currentLane of
				// -1, 0 or 1 picks the lane.
				unit.position = spawnPosition + new Vector3(currentUnitVector.z, 0f, currentUnitVector.x) * currentLane * laneOffset;
				unit.rotation = Vector3.zero;
				unit.scale = new Vector3(1f, 1f, 1f);
				placeCurrencyOnPatch(unit, nextPatch.patchIndex);
				
				spawnPosition = new Vector3(spawnPosition.x, nextMidNodePosition.y, spawnPosition.z);
				// Reaching the mid node sets the state to 0, which idles the loop until
				// setChickenAwayState asks for the next patch through state 3.
				if(Vector3.Distance(spawnPosition, nextMidNodePosition) <= 4.5f)
				{
					spawnPosition = nextMidNodePosition;
					ChickenAwaySpawnState = 0;
				}
			}
			else if(ChickenAwaySpawnState == 3)
			{
				nextPatch = hPatchController.getNextPatch();
				nextMidNodePosition = nextPatch.tMidNode.position;
				
				currentUnitVector = hPlayerController.getCurrentForwardUnitVector();
				
				if(laneChangeIndex >= laneChangeCounter)
				{
					laneChangeIndex = 0;
					laneChangeCounter = UnityEngine.Random.Range(5,9);
					// The range (-1,2) gives -1, 0 or 1, since the upper bound is excluded.
					currentLane = UnityEngine.Random.Range(-1,2);
				}
				ChickenAwaySpawnState = 2;
			}
			else if(ChickenAwaySpawnState == 4)
			{
				break;
			}
		}
		ChickenAwaySpawnState = 0;
		StopCoroutine("spawnChickenAwayCurrencyUnits");
	}
	
	public void setChickenAwayState( ChickenAwayStates state )
	{
		if(state == ChickenAwayStates.SpawnCoins)
		{
			ChickenAwaySpawnState = 3;
		}
		else if(state == ChickenAwayStates.StopChickenAway)
		{
			ChickenAwaySpawnState = 4;
		}
	}
	
	/// <summary>
	/// The net effect per call is -1 for the chosen type when it is among the raised ones, and +1
	/// for every other raised type.
	/// </summary>
	public void alterCurrentPowerupFrequency( Powerups type )
	{
		// Increase all values except the last three markers, including the daily challenge marker
		// The current type is then lowered to decrease the chance of getting the same powerup in the next round
		for(int i = 0; i < powerupFrequency.Length - 3; i++)
		{
			powerupFrequency[i] += 1;
		}
		
		// The chosen type drops by 2 only when that keeps it at 0 or above. A weight of 0 or 1
		// stays unchanged rather than going negative.
		if(powerupFrequency[(int) type] - 2 >= 0)
		{
			powerupFrequency[(int) type] -= 2;
		}
	}
	
	// Functions that handle the placement of collectable elements
	public bool isCollectablePlaced( )
	{
		return bCollectablePlaced;
	}
	
	public void setCollectablePlaced( bool state )
	{
		bCollectablePlaced = state;
	}
	// End
}
