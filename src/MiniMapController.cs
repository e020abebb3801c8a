/*
 * Counts how often each map tile is visited, both in the current run and across runs saved in
 * PlayerPrefs2. Start sizes two flat arrays from PatchController's grid, clears the run counts and
 * loads the stored totals. markPatchAsExplored bumps both counts for a tile, and
 * saveAllTimeExplorationDataToDevice writes the totals back. Percentages count tiles visited at
 * least once against tiles not reported empty, and a PatchController event keeps the last visited
 * location.
 */
using UnityEngine;
using System;

public class MiniMapController : MonoBehaviour 
{
	int iTotalRows;
	int iTotalColumns;
	int iTotalNumberOfTiles;

	/// <summary>
	/// Both arrays are flat and row-major: tile (row, column) sits at row*iTotalColumns + column,
	/// so with 10 columns tile (2, 3) is index 23.
	/// </summary>
	int[] oneTimePatchExplorationStatusArray;
	int[] allTimePatchExplorationStatusArray;

	ArrayIndex2D currentPatch;
	
	PatchController hPatchController;

	void OnEnable()
	{
		PatchController.currentPatchValueChangedEvent += updateCurrentPatchLocation;
	}

	void OnDisable()
	{
		PatchController.currentPatchValueChangedEvent -= updateCurrentPatchLocation;
	}

	void Start()
	{
		hPatchController = this.GetComponent<PatchController>();

		currentPatch = new ArrayIndex2D();
		
		iTotalRows = hPatchController.getTotalPatchTileRows();
		iTotalColumns = hPatchController.getTotalPatchTileColums();
		
		iTotalNumberOfTiles = iTotalRows * iTotalColumns;
		oneTimePatchExplorationStatusArray = new int[iTotalNumberOfTiles];
		allTimePatchExplorationStatusArray = new int[iTotalNumberOfTiles];
		
		resetOneTimeExplorationData();
		loadAllTimeExplorationDataFromDevice();
	}

	public void resetOneTimeExplorationData()
	{
		for (int i = 0; i < iTotalNumberOfTiles; i ++)
		{
			oneTimePatchExplorationStatusArray[i] = 0;
		}
	}

	public void markPatchAsExplored(int row, int column)
	{
		// Coordinates past the grid's last row or column are ignored.
		if( row >= iTotalRows || column >= iTotalColumns ) { return ; }
		int index = row * iTotalColumns + column;

		oneTimePatchExplorationStatusArray[index] += 1 ;
		allTimePatchExplorationStatusArray[index] += 1;
	}
	
	public void loadAllTimeExplorationDataFromDevice()
	{
		for(int row = 0; row < iTotalRows ; ++row)
		{
			for(int column =0; column < iTotalColumns; ++column)
			{
				string deliminator = "^";
				// The key pads both numbers to four digits, as in isPatchExplored^0002^0003, and
				// must match the key built in setPatchExploredStatusForAllTime.
				string keyForPatchExplorationStatus = "isPatchExplored" + deliminator + row.ToString("0000") + deliminator + column.ToString("0000");
				allTimePatchExplorationStatusArray[row*iTotalColumns + column] = PlayerPrefs2.getInt(keyForPatchExplorationStatus);
			}
		}
	}
	
	public void saveAllTimeExplorationDataToDevice()
	{
		for ( int i =0; i < allTimePatchExplorationStatusArray.Length; i++)
		{
			setPatchExploredStatusForAllTime(i, allTimePatchExplorationStatusArray[i]);
		}

		PlayerPrefs2.save();
	}

	void setPatchExploredStatusForAllTime(int arrayIndex, int explorationStatus)
	{
		// Reverses the row-major index; with 10 columns, 23 gives row 2, column 3.
		int row = Mathf.FloorToInt(arrayIndex / iTotalColumns);
		int column = arrayIndex % iTotalColumns;

		setPatchExploredStatusForAllTime(row, column, explorationStatus);
	}
	
	void setPatchExploredStatusForAllTime(int row, int column, int explorationStatus)
	{
		string strRow = row.ToString("0000");
		string strColumn = column.ToString("0000");
		string deliminator = "^";
		string keyForPatchExplorationStatus = "isPatchExplored" + deliminator + strRow + deliminator + strColumn;
		PlayerPrefs2.setInt(keyForPatchExplorationStatus, explorationStatus);
	}

	public float getOneTimeExplorationPercentage()
	{
		int unreachableTilesCount = hPatchController.getTotalEmptyTiles();

		float exploredPercent = getExplorationPercentage(oneTimePatchExplorationStatusArray,unreachableTilesCount);

		// Analytics fire on every call that reaches 100, not only the first.
		if( exploredPercent >= 100 )
		{
			AnalyticsController.LogEvent(AnalyticsEvents.MapCompletedOneTime.ToString());
		}

		return exploredPercent;
	}
	
	public float getAllTimeExplorationPercentage()
	{
		int unreachableTilesCount = hPatchController.getTotalEmptyTiles();

		float exploredPercent = getExplorationPercentage(allTimePatchExplorationStatusArray,unreachableTilesCount);

		if( exploredPercent >= 100 )
		{
			AnalyticsController.LogEvent(AnalyticsEvents.MapCompletedAllTime.ToString());
		}

		return exploredPercent;
	}

	float getExplorationPercentage( int[] explorationArray ,int numberOfUnreachableTiles )
	{
		// Only whether a visit count is zero matters here. For example, 100 tiles with 20 empty
		// leaves 80 explorable, and 60 visited gives 75%. Results within 0.1 of 100 snap to 100,
		// and the clamp keeps the result between 0 and 100.
		int totalExplorableTiles = explorationArray.Length - numberOfUnreachableTiles;
		int exploredUnits = 0;
		
		for(int i = 0; i < explorationArray.Length; ++i)
		{
			if(explorationArray[i] > 0)
			{
				exploredUnits ++;
			}
		}
		
		float exploredPercent = 100f *(( (float)exploredUnits/(float)totalExplorableTiles));

		if( Mathf.Abs(100f - exploredPercent) < 0.1f )
		{
			exploredPercent = 100;
		}
		
		return Mathf.Clamp( exploredPercent, 0, 100 );
	}

	public int getOneTimeExplorationStatusForTile(int givenRow, int givenColumn)
	{
		int index = (givenRow*iTotalColumns + givenColumn); 
		// Out-of-range coordinates are logged and treated as unvisited, which
		// isCoinPlacementAllowedForTile then reads as allowed.
		if ( index < 0 || index >= oneTimePatchExplorationStatusArray.Length)
		{
			ProdDebug.Log("Index out of range in getOneTimeExplorationStatusForTile( "+givenRow+", "+givenColumn+" )",LogMode.Prod);
			return 0;
		}
		
		return oneTimePatchExplorationStatusArray[index];
	}
	
	/// <summary>
	/// Returns the live array, so callers see the counts and can change them.
	/// </summary>
	public int[] getOneTimeExplorationStatusArray()
	{
		return oneTimePatchExplorationStatusArray;
	}
	
	public int[] getAllTimeExplorationStatusArray()
	{
		return allTimePatchExplorationStatusArray;
	}

	void updateCurrentPatchLocation( int row, int column )
	{
		// Fed by PatchController.currentPatchValueChangedEvent while this component is enabled.
		currentPatch = new ArrayIndex2D(row,column);
	}
	public ArrayIndex2D getLastUpdatedLocation()
	{
		return currentPatch;
	}
}
