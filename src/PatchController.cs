using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;

[System.Serializable]
public class PatchController : MonoBehaviour {

	/*
		This class manages Anything that has to do with the patch tiles generation and update
	 */

	// Event Handlers
	public static event System.Action<int, int> currentPatchValueChangedEvent;

	// patch variables
	private const float fTileRadius = 53f; // 53 is the radius for each tile
	public PatchGridRow[] patchTileRow; // patchTiles set in an editor
	private const float fTileEscapeTreshold = 3f;
	private const int startPatchRow = 4;
	private const int startPatchColumn = 4;

	private const int iTotalRows = 10;
	private const int iTotalColumns = 10;
	private const int iTotalNumberOfTiles = iTotalRows * iTotalColumns; // 10x10 of patch tiles hard coded because they are set in an editor
	private int iTotalNumberOfEmptyTiles;

	private Transform tPlayer;
	private Transform tPatchesParentObject;
	private int iCurrentPatchRow;	// keeps track of the last patch tile the player was on
	private int iCurrentPatchColumn;	// array index version.
	public class Patch
	{ 
		public ArrayIndex2D patchIndex;
		public GameObject meshReference;
		public bool emptyTile;
		public bool patchPopulated;
		public GameObject tile;

		public Transform tMidNode;
		public Transform tStartNode;
		public Transform tEndNode_1;
		public Transform tEndNode_2;

		private PatchTypes actualType;		// directly set in the editor
		public PatchTypes orientationType;	// the type of the patch that is seen by the player(left, right, or T)
		public Landmarks landmarkAssociation;

		public Transform tObstacleGroup;
		public Transform tElementsGroup;
		public Transform tPropsGroup;
		public GameObject	goTutorialObstacles;

		public Patch(int i, int j, bool empty, PatchTypes type, Landmarks associatedLandmark)
		{
			patchIndex.row = i;
			patchIndex.column = j;
			emptyTile = empty;
			patchPopulated = false;
			tile = null;
			actualType = type;
			orientationType = type;
			landmarkAssociation = associatedLandmark;
		}

		public PatchTypes getActualType()
		{
			return actualType;
		}
	}
	private Patch[,] patchTiles; 
	private ArrayIndex2D nextPatch;
	private bool enablePatchTileSwitching;

	private List<ArrayIndex2D> analyticsInstantiatedPatches;

	// Ref variables for Debugging
	private PlayerController hPlayerController;
	private GameController hGameController;
	private InGameController hInGameController;
	private PowerupController hPowerupController;
	private ElementsGenerator hElementsGenerator;
	private MiniMapController hMiniMapController;

	// Patch Initialization
	void Start () {

		// getting refrences
		hPlayerController = GetComponent<PlayerController>();
		hGameController = GetComponent<GameController>();
		hInGameController = GetComponent<InGameController>();
		hPowerupController = GetComponent<PowerupController>();
		hElementsGenerator = GameObject.Find("Controllers").GetComponent<ElementsGenerator>();
		hMiniMapController = GetComponent<MiniMapController>();
		tPlayer = this.transform;
		tPatchesParentObject = GameObject.Find("Patches").transform;

		// initialize  patch tiles
		patchTiles = new Patch[patchTileRow.Length, patchTileRow[0].column.Length];
		nextPatch  = new ArrayIndex2D();
		analyticsInstantiatedPatches = new List<ArrayIndex2D>();

		// populate 10x10 array of patches. Each contains patch tile type and position in array index(the array is not really used to keep track of 
		// the player location in the patch tiles array). The player moves and then we compute the next patch tile that need to be put in a patch tile matrix
		// from patch tile prefabs that are already set in an editor
		iTotalNumberOfEmptyTiles = 0;
		for(int i = 0; i < patchTileRow.Length; i++)
		{
			for(int j = 0; j < patchTileRow[i].column.Length; j++)
			{
				PatchProperties patchTileRefrence;
				bool isEmpty = false;
				PatchTypes patchType = PatchTypes.Straight;
				Landmarks associatedLandmark = Landmarks.NoLandmark;

				// A grid cell without a PatchProperties component throws here; the catch turns
				// that cell into an empty tile with Straight type and no landmark.
				try
				{
					// if patch tile exists and 
					// set type of the patch tile. Note if patchtile is set to straight then actualType and visible type are set to the same type
					patchTileRefrence = patchTileRow[i].column[j].GetComponent<PatchProperties>();
					patchType = patchTileRefrence.patchType;
					associatedLandmark = patchTileRefrence.landmarkAssociation;
				}
				catch
				{
					// if patch tile is no available make empty 
					isEmpty = true;
				}

				// initialize
				patchTiles[i,j] = new Patch(i, j, isEmpty, patchType, associatedLandmark);

				if(isEmpty)
				{
					iTotalNumberOfEmptyTiles++;
				}
			}
		}

		Init();
	}

	// Initialize patch tiles
	private void Init()
	{
		enablePatchTileSwitching = true;
		iCurrentPatchRow = startPatchRow;
		iCurrentPatchColumn = startPatchColumn;
		analyticsInstantiatedPatches.Clear();
		hMiniMapController.resetOneTimeExplorationData();

		updateTiles(startPatchRow, startPatchColumn, false);
	}

	public void Restart()
	{
		for(int i = 0; i < patchTileRow.Length; i++)
		{
			for(int j = 0; j < patchTileRow[i].column.Length; j++)
			{
				// Only tiles that exist are destroyed, and their visible type goes back to the
				// editor type so the next run starts from the editor layout.
				if(patchTiles[i,j].tile != null) // tile has been instantiated
				{
					destroyPatchTile(i,j);

					// reset tile plans to default
					patchTiles[i,j].orientationType = patchTiles[i,j].getActualType();
				}
			}
		}

		Init();
	}

	// generate next tile if necessary
	void FixedUpdate () {

		//check if player is close to current patch tile end node by comparing distance between player and patch tile mid node
		if(enablePatchTileSwitching && Vector3.Distance(tPlayer.position, patchTiles[iCurrentPatchRow, iCurrentPatchColumn].tMidNode.position) >= fTileRadius+fTileEscapeTreshold)
		{
			hMiniMapController.markPatchAsExplored(iCurrentPatchRow, iCurrentPatchColumn);
			// Cleared before the next tile is computed and set again at the end of updateTiles, so
			// only one switch runs per departure.
			enablePatchTileSwitching = false;
			ArrayIndex2D nextPatch = computeNextPatch();

			updateTiles(nextPatch.row, nextPatch.column, false);

			if(hGameController.isTutorialEnabled())
			{
				hInGameController.advanceTutorialStage();	
			}
		}
	}

	// compute row and column of next patch tile based on players position and move distance
	private ArrayIndex2D computeNextPatch()
	{
		// The default (0,0) is returned whenever the heading matches none of the four directions
		// or the next step would leave the grid.
		ArrayIndex2D nextPatch;
		nextPatch.row = 0;
		nextPatch.column = 0;
		
		try
		{
			if(hPlayerController.getCurrentDirection() == Directions.North)
			{
				if(iCurrentPatchRow != 0)
				{
					nextPatch.row = iCurrentPatchRow - 1;
					nextPatch.column = iCurrentPatchColumn;
					return nextPatch;
				}

			}
			else if(hPlayerController.getCurrentDirection() == Directions.South)
			{
				// Uses the row count of the editor grid, so the south edge is found from the data
				// and not from iTotalRows.
				if(iCurrentPatchRow != patchTileRow.Length-1)
				{
					nextPatch.row = iCurrentPatchRow + 1;
					nextPatch.column = iCurrentPatchColumn;
					return nextPatch;
				}
			}
			else if(hPlayerController.getCurrentDirection() == Directions.East)
			{
				// Columns are measured on row 0, which relies on every editor row having the same
				// length.
				if(iCurrentPatchColumn != patchTileRow[0].column.Length-1)
				{
					nextPatch.row = iCurrentPatchRow;
					nextPatch.column = iCurrentPatchColumn + 1;
					return nextPatch;
				}
			}
			else if(hPlayerController.getCurrentDirection() == Directions.West)
			{
				if(iCurrentPatchColumn != 0)
				{
					nextPatch.row = iCurrentPatchRow;
					nextPatch.column = iCurrentPatchColumn - 1;
					return nextPatch;
				}
			}
		}
		catch
		{
			ProdDebug.Log("Patch not Found", LogMode.Distro);
		}

		ProdDebug.Log("Patch not Found", LogMode.Distro);
		return nextPatch; // 0,0
	}

	// determine visible type of patch tile
	private PatchTypes computeOrientationType(Directions playerDirection, Patch currentPatch)
	{
		if(currentPatch.getActualType() == PatchTypes.Straight)
		{
			return PatchTypes.Straight;
		}

		//  determine if right patch tile or left patch tile is displayed based on players position
		else if(currentPatch.getActualType() == PatchTypes.Right)
		{
			// Right tile: while the player is nearer the start node than the end node it is shown
			// as a right turn; once nearer the end, it is seen from the far side and shown as a
			// left.
			if( Vector3.Distance(tPlayer.position, currentPatch.tStartNode.position) < Vector3.Distance(tPlayer.position, currentPatch.tEndNode_1.position) )
			{
				return PatchTypes.Right; // if player is infront of the patch tile display right turn
			}
			else
			{
				return PatchTypes.Left; // if player has maneuvered left display a left patch tile
			}
		}
		
		//  determine if right patch tile or left patch tile is displayed based on players position
		else if(currentPatch.getActualType() == PatchTypes.Left)
		{
			// Left tile mirrors the Right case; at exactly equal distances neither branch matches
			// and the editor type is returned below.
			if( Vector3.Distance(tPlayer.position, currentPatch.tStartNode.position) < Vector3.Distance(tPlayer.position, currentPatch.tEndNode_1.position) )
			{
				return PatchTypes.Left; // if player is infront of the patch tile display left turn
			}
			else if( Vector3.Distance(tPlayer.position, currentPatch.tStartNode.position) > Vector3.Distance(tPlayer.position, currentPatch.tEndNode_1.position) )
			{
				return PatchTypes.Right; // if player has maneuvered right display a right patch tile
			}	
		}
		else if(currentPatch.getActualType() == PatchTypes.T)
		{
			// if player is infront of the patch display a T patch tile
			if( (Vector3.Distance (tPlayer.position, currentPatch.tStartNode.position) < Vector3.Distance(tPlayer.position, currentPatch.tEndNode_1.position))
					&& Vector3.Distance(tPlayer.position, currentPatch.tStartNode.position) < Vector3.Distance(tPlayer.position, currentPatch.tEndNode_2.position))
			{
				return PatchTypes.T;
			}
			//  determine if right or left pt of the T patch tile is displayed based on players position
			else if( Vector3.Distance(tPlayer.position, currentPatch.tEndNode_1.position) < Vector3.Distance(tPlayer.position, currentPatch.tEndNode_2.position) )
			{
				return PatchTypes.LeftBranch; // if player has maneuvered left display a left T patch
			}
			else if( Vector3.Distance(tPlayer.position, currentPatch.tEndNode_1.position) > Vector3.Distance(tPlayer.position, currentPatch.tEndNode_2.position) )
			{
				return PatchTypes.RightBranch; // if player has maneuvered right display a right T patch
			}
		}

		// Reached for ties and for types not handled above, so the visible type falls back to the
		// editor-set type.
		return currentPatch.getActualType();
	}

	private void updateTiles(int x, int y, bool playerTurned)
	{
		// list of patch tiles necessary for this path so that we can remove patch tiles already spawned
		List<ArrayIndex2D> patchTilesNecessary = new List<ArrayIndex2D>();

		// save indexes as current patch indexes
		iCurrentPatchRow = x;
		iCurrentPatchColumn = y;

		// Listeners are told the new index before any tile is created or destroyed.
		if(currentPatchValueChangedEvent != null)
		{
			currentPatchValueChangedEvent(iCurrentPatchRow, iCurrentPatchColumn);	
		}

		// The current tile must exist before getPatchInfo, which reads its child nodes by path and
		// would fail on a null tile.
		if(patchTiles[x,y].tile == null)
		{
			instantiatePatchTile(x,y, playerTurned);
		}
		getPatchInfo(x, y);

		/*
		 * Instantiate necessary patche tiles and destroy nonviewable or unecessary patch tiles
		 * 
		 * note there is an edge case where player goes home whenever when facing one side and 
		 * then when the player returns home he is facing another side
		 * 
		 * because of that we have to check if patch tile types are the same for the next patch tile types before instantiating the patches
		 * beyond the first object(the next patch)
		 * 
		 * e.g. player goes home facing a north direction, while returning home she is south bound. If a next patch is right for north 
		 * but a left for south then we should not update patches beyond the next patch. 
		 * 
		 * Note all checks try to prevent the player from overrunning all patches. Overrunning all paches is okay in terms or running out of gameplay, 
		 * but causes lag issues.
		 */ 
		// instantiate 2 upcoming viewable tiles based on player direction
		if(hPlayerController.getCurrentDirection() == Directions.North)
		{
			// North looks at the current row and one row ahead (i = 0..1); the other directions
			// look two tiles ahead (i = 0..2).
			for(int i = 0; i <= 1; i++)
			{
				// Empty cells are skipped, and so are tiles that already exist, so no tile is
				// created twice.
				if(x-i >= 0 && !patchTiles[x-i,y].emptyTile && patchTiles[x-i,y].tile == null)
				{
					patchTilesNecessary.Add(new ArrayIndex2D(x-i,y));
				}
			}
		}
		else if(hPlayerController.getCurrentDirection() == Directions.South)
		{
			for(int i = 0; i <= 2; i++)
			{
				if(x+i < patchTileRow.Length && !patchTiles[x+i,y].emptyTile && patchTiles[x+i,y].tile == null)
				{
					patchTilesNecessary.Add(new ArrayIndex2D(x+i,y));
				}
			}
		}
		else if(hPlayerController.getCurrentDirection() == Directions.East)
		{
			for(int i = 0; i <= 2; i++)
			{
				if(y+i < patchTileRow[x].column.Length && !patchTiles[x,y+i].emptyTile && patchTiles[x,y+i].tile == null)
				{
					patchTilesNecessary.Add(new ArrayIndex2D(x,y+i));
				}
			}
		}
		else if(hPlayerController.getCurrentDirection() == Directions.West)
		{
			for(int i = 0; i <= 2; i++)
			{
				if(y-i >= 0 && !patchTiles[x,y-i].emptyTile && patchTiles[x,y-i].tile == null)
				{
					patchTilesNecessary.Add(new ArrayIndex2D(x,y-i));
				}
			}
		}

		// instantiate and update patch info for all necssary patch tiles
		for(int i = 0; i < patchTilesNecessary.Count; i++)
		{
			if(playerTurned == false)
			{
				// On a Left, Right or T tile no tile past the turn is pulled in.
				if(patchTiles[x,y].orientationType != PatchTypes.Left 
					&& patchTiles[x,y].orientationType != PatchTypes.Right
					&& patchTiles[x,y].orientationType != PatchTypes.T)
				{
					// after the check instantiate the necessary patch tiles
					instantiatePatchTile(patchTilesNecessary[i].row,patchTilesNecessary[i].column, playerTurned);
				}
			}
			else
			{
				instantiatePatchTile(patchTilesNecessary[i].row,patchTilesNecessary[i].column, playerTurned);
			}
		}

		// compute next patch index
		nextPatch = computeNextPatch();

		// if Chicken away is active(Chicken is chasing the player)
		// only spawn standard currency elements when patch is straight or has a split to the left or right or when player has turned around in the patches
		if(hPowerupController.isPowerupActive(Powerups.ChickenAway))
		{
			// With ChickenAway active, coin spawning is switched on only for straight tiles, side
			// branches, or after a turn.
			PatchTypes patchType = patchTiles[iCurrentPatchRow,iCurrentPatchColumn].orientationType;
			if(patchType == PatchTypes.Straight 
				|| patchType == PatchTypes.LeftBranch 
				|| patchType == PatchTypes.RightBranch
				|| playerTurned == true)
			{
				hElementsGenerator.setChickenAwayState(ChickenAwayStates.SpawnCoins); // any state that allows for spawning coins will do
			}
		}

		// update players current patch in playar controller so that destination waypoint can be updated accordingly
		hPlayerController.updatePatchTile(patchTiles[x,y]);

		// deletes non viewable patches
		destroyNonViewablePatchTiles(x, y, playerTurned);

		//enable patch switching
		enablePatchTileSwitching = true;

		// guard this section so that this is not triggered when player has turned around
		if(playerTurned == false)
		{
			// printing current patch index for debugging and keeping track of current patch index while running
			// This will let us know where in the patch tile matrix the player is
			ProdDebug.setPatchIndex(iCurrentPatchRow, iCurrentPatchColumn);
			ProdDebug.Log("Current Instantiated Patch: " + x + "," + y, LogMode.Prod);

			// keep track of players patch tile progression for analytics purposes
			analyticsInstantiatedPatches.Add(new ArrayIndex2D(x,y));
		}
	}

	private void getPatchInfo(int x, int y)
	{
		// update references for powerup controller
		patchTiles[x,y].tMidNode = patchTiles[x,y].tile.transform.Find("Nodes/Mid");
		patchTiles[x,y].tStartNode = patchTiles[x,y].tile.transform.Find("Nodes/Start");
		// Only T tiles have two end nodes; every other type clears tEndNode_2 so an old value is
		// not left behind.
		if(patchTiles[x,y].getActualType() != PatchTypes.T)
		{
			patchTiles[x,y].tEndNode_1 = patchTiles[x,y].tile.transform.Find("Nodes/End");
			patchTiles[x,y].tEndNode_2 = null;
		}
		else
		{
			patchTiles[x,y].tEndNode_1 = patchTiles[x,y].tile.transform.Find("Nodes/End1");
			patchTiles[x,y].tEndNode_2 = patchTiles[x,y].tile.transform.Find("Nodes/End2");
		}
		patchTiles[x,y].tObstacleGroup = patchTiles[x,y].tile.transform.Find("Obstacles");
		patchTiles[x,y].tElementsGroup = patchTiles[x,y].tile.transform.Find("Elements");
		patchTiles[x,y].tPropsGroup = patchTiles[x,y].tile.transform.Find("Props");

		// Set last because computeOrientationType reads the start and end nodes found just above.
		patchTiles[x,y].orientationType = computeOrientationType(hPlayerController.getCurrentDirection(), patchTiles[x,y]);
	}

	private void destroyNonViewablePatchTiles(int x, int y, bool playerTurned)
	{
		/*
		 * Delete all non viewable(except the one closest patch to the players current patch) 
		 *  if player has not turned around
		 *  if player turned delete patches behind 
		 * 
		 * note there is an edge case where player goes home whenever when facing one side and 
		 * then when the player returns home he is facing another side
		 * 
		 * because of that we have to check if patch tile types are the same for the next patch tiles before destroying patches 
		 * beyond the next patch
		 * 
		 * e.g. player goes home facing a north direction while returning home she is south bound. If a next patch is right for north 
		 * but a left for south then we should not destroy patches beyond the next patch. 
		 * 
		 * Note all checks try to prevent the player from overrunning all patches. Overrunning all paches is okay in terms or running out of gameplay, 
		 * but causes lag issues.
		 */ 
		if(playerTurned == false)
		{
			// When going forward, up to two tiles behind the heading are removed; the tiles ahead
			// are kept.
			if(hPlayerController.getCurrentDirection() == Directions.North)
			{
				for(int i = 1; i <= 2; i++)
				{
					if(x+i < patchTileRow.Length && !patchTiles[x+i,y].emptyTile)
					{
						destroyPatchTile(x+i,y);
					}
				}
			}
			else if(hPlayerController.getCurrentDirection() == Directions.South)
			{
				for(int i = 1; i <= 2; i++)
				{
					if(x-i >= 0 && !patchTiles[x-i,y].emptyTile)
					{
						destroyPatchTile(x-i,y);
					}
				}
			}
			else if(hPlayerController.getCurrentDirection() == Directions.East)
			{
				for(int i = 1; i <= 2; i++)
				{

					if(y-i >= 0 && !patchTiles[x,y-i].emptyTile)
					{
						destroyPatchTile(x,y-i);
					}
				}
			}
			else if(hPlayerController.getCurrentDirection() == Directions.West)
			{
				for(int i = 1; i <= 2; i++)
				{
					if(y+i < patchTileRow[x].column.Length && !patchTiles[x,y+i].emptyTile)
					{
						destroyPatchTile(x,y+i);
					}
				}
			}
		}
		else
		{
			// update which patches should be viewed based on before direction
			if(hPlayerController.getPreviousDirection() == Directions.North)
			{
				for(int i = 1; i <= 1; i++)
				{
					if(x-i >= 0 && !patchTiles[x-i,y].emptyTile)
					{
						destroyPatchTile(x-i,y);
					}
				}
			}
			else if(hPlayerController.getPreviousDirection() == Directions.South)
			{
				for(int i = 1; i <= 2; i++)
				{
					if(x+i < patchTileRow.Length && !patchTiles[x+i,y].emptyTile)
					{
						destroyPatchTile(x+i,y);
					}
				}
			}
			else if(hPlayerController.getPreviousDirection() == Directions.East)
			{
				for(int i = 1; i <= 2; i++)
				{
					if(y+i < patchTileRow[x].column.Length && !patchTiles[x,y+i].emptyTile)
					{
						destroyPatchTile(x,y+i);
					}
				}
			}
			else if(hPlayerController.getPreviousDirection() == Directions.West)
			{
				for(int i = 1; i <= 2; i++)
				{
					if(y-i >= 0 && !patchTiles[x,y-i].emptyTile)
					{
						destroyPatchTile(x,y-i);
					}
				}
			}
		}
	}

	private void destroyPatchTile(int x, int y)
	{
		// Acts only on tiles that exist, so repeated calls and calls on empty cells do nothing.
		if(patchTiles[x,y].tile != null)
		{
			Destroy(patchTiles[x, y].meshReference);
			Destroy(patchTiles[x,y].tile);
			patchTiles[x, y].meshReference = null;
			patchTiles[x,y].tile = null;
			// Clearing this makes the elements generator populate the tile again if it is created
			// later.
			patchTiles[x,y].patchPopulated = false;

			hElementsGenerator.CleanupStandardCurrencyFromPatch(x, y);
		}
	}

	private void instantiatePatchTile(int x, int y, bool playerTurned)
	{
		// Any tile already in this slot is replaced without being destroyed, so callers check that
		// the slot is empty first.
		patchTiles[x, y].tile = GameObject.Instantiate(patchTileRow[x].column[y]);
		patchTiles[x, y].tile.transform.parent = tPatchesParentObject;
		patchTiles[x, y].tElementsGroup = patchTiles[x,y].tile.transform.Find("Elements");	// we need this field because of powerups and elements
		patchTiles[x, y].tObstacleGroup = patchTiles[x, y].tile.transform.Find("Obstacles");	// we need this field because of powerups and elements
		patchTiles[x,y].tPropsGroup = patchTiles[x,y].tile.transform.Find("Props");

		// Tutorial obstacles are set to the current tutorial state on every spawn, so a tile made
		// again after a mode change matches it.
		if(patchTiles[x,y].tile.transform.Find("TutorialObstacles"))
		{
			patchTiles[x,y].goTutorialObstacles = patchTiles[x,y].tile.transform.Find("TutorialObstacles").gameObject;
			if(hGameController.isTutorialEnabled() == false)	// from tutorial to non-tutorial transitions
			{
				patchTiles[x,y].goTutorialObstacles.SetActive(false);
			}
			else												// from non-tutorial to tutorial transitions				
			{
				patchTiles[x,y].goTutorialObstacles.SetActive(true);
			}
		}
		else
		{
			ProdDebug.Log("Tutorial Obstacles not found", LogMode.Prod);
		}

		MeshFilter[] meshFilters;
		meshFilters = patchTiles[x, y].tile.GetComponentsInChildren<MeshFilter>();
		GameObject[] combine = new GameObject[meshFilters.Length];
		
		for(int i = 0; i < meshFilters.Length; i++)
		{
			combine[i] = meshFilters[i].gameObject;
		}
		// All mesh objects under the tile are batched, with meshReference as the root;
		// destroyPatchTile destroys that reference with the tile.
		StaticBatchingUtility.Combine(combine, patchTiles[x, y].meshReference);
		
		//If the patch has not been populated, call elements generator to generate the patch elements.
		if(patchTiles[x, y].patchPopulated == false)
		{
			hElementsGenerator.enqueuePatchToPolulate(x, y);
			patchTiles[x, y].patchPopulated = true;
		}

		
	}

	public void handlePlayerTurn()
	{
		updateTiles(iCurrentPatchRow, iCurrentPatchColumn, true);
	}

	public Patch getCurrentPatch()
	{
		return patchTiles[iCurrentPatchRow, iCurrentPatchColumn];
	}

	public Patch getPatchTileData(ArrayIndex2D index)
	{
		return patchTiles[index.row, index.column];
	}

	public float getPatchTileRadius()
	{
		return fTileRadius;
	}

	public int getTotalPatchTileRows()
	{ 
		return iTotalRows;
	}

	public int getTotalPatchTileColums()
	{
		return iTotalColumns;
	}

	public int getTotalEmptyTiles()
	{
		return iTotalNumberOfEmptyTiles;
	}

	public bool isPatchInstantiated(ArrayIndex2D index)
	{
		// Indices out of range return false here and never reach the array, so neighbours can be
		// probed at the grid edge.
		if((index.row < 0 || index.column < 0)
			|| (index.row >= getTotalPatchTileRows() || index.column >= getTotalPatchTileColums()))
		{
			return false;
		}

		if(patchTiles[index.row, index.column].emptyTile || patchTiles[index.row, index.column].tile == null)
		{
			return false;
		}

		return true;
	}

	public void setActiveTutorialObstacles(bool state)
	{
		// The tutorial obstacles are fixed to cell (3,4), which is one row north of the start cell
		// (4,4).
		int iTutorialPatchRow = 3;
		int iTutorialPatchColumn = 4;

		if(patchTiles[iTutorialPatchRow, iTutorialPatchColumn].tile != null
			&& patchTiles[iTutorialPatchRow, iTutorialPatchColumn].tile.transform.Find("TutorialObstacles"))
		{
			patchTiles[iTutorialPatchRow, iTutorialPatchColumn].goTutorialObstacles = patchTiles[iTutorialPatchRow, iTutorialPatchColumn].tile.transform.Find("TutorialObstacles").gameObject;
			patchTiles[iTutorialPatchRow, iTutorialPatchColumn].goTutorialObstacles.SetActive(state);
		}
	}

	public Patch getNextPatch()
	{
		// Node references are refreshed before returning, so a tile that was created after the
		// last switch has its nodes and orientation set.
		getPatchInfo(nextPatch.row, nextPatch.column);
		return patchTiles[nextPatch.row, nextPatch.column];
	}

	public void logAnalyticEvents()
	{
		string[] instantiatedPatches = new string[analyticsInstantiatedPatches.Count];
		for(int i = 0; i < analyticsInstantiatedPatches.Count; i++)
		{
			// Each visited tile is written as "row,column", for example "4,4", in the order the
			// player reached them.
			instantiatedPatches[i] = analyticsInstantiatedPatches[i].row + "," + analyticsInstantiatedPatches[i].column;
		}
		AnalyticsController.LogEventWithDictionary(AnalyticsEvents.PatchSpawn.ToString(), new string[]{"PatchesSpawned"}, instantiatedPatches);
	}
}
