/*
 * Builds a minimap of the level's patch grid and keeps its tile highlights, location marker and
 * two exploration progress bars up to date. Start looks up the player controllers and UI widgets,
 * asks PatchController for the grid size, then populateMapTiles lays one sprite per non-empty
 * patch into mapTilesSpritesArray, indexed row by row. The public update methods all work from
 * that array and the cached bar endpoints, so they can only run after Start. Tile colours come
 * from colourForMapTileHighlight, and the marker is placed by grid row and column using the same
 * row-major index.
 */
using UnityEngine;

public class MiniMapGUIScript : MonoBehaviour
{
    public GameObject goMapTile;
    public GameObject goMapTileBG;

    /// <summary>
    /// White for unexplored tiles, orange for highlighted ones; both are set in Start.
    /// </summary>
    private Color pathNormalColor, pathHighlightColor;

    private int totalNumberOfRows;
    private int totalNumberOfColums;
    /// <summary>
    /// Rows times columns; sizes mapTilesSpritesArray and bounds updateCurrentLocation.
    /// </summary>
    private int totalNumberOfTiles;

    private float tileGapHorizontal;
    private float tileGapVertical;


	private Vector2 tileStartPosition;
    private Vector2 tileSize;
    
    private Transform tMapTilesParent;
    /// <summary>
    /// Row-major: the tile at row r, column c sits at r * totalNumberOfColums + c, and slots for
    /// patches without PatchProperties stay null.
    /// </summary>
    private Transform[] mapTilesSpritesArray;
    
    private Transform tLocationMarker;
    
    private PatchController          hPatchController;
    private PlayerController         hPlayerController;

    private UIPanel progressBarOneTimePanel;
    private Vector2 progressBarOneTimeInitPos;
    /// <summary>
    /// Clip-offset travel for 100 percent: the bar sprite width minus 5.
    /// </summary>
    private float progressBarOneTimeEndpoint;

    private UISprite progressBarOneTime;
    private UILabel explorationPercentageOneTimeText;
    private Transform progressBarOneTimeParent;
    private float progressBarOneTimedefaultYPosition;


    private UIPanel progressBarAllTimePanel;
    private Vector2 progressBarAllTimeInitPos;
    private float progressBarAllTimeEndpoint;

    private UISprite progressBarAllTime;
    private UILabel explorationPercentageAllTimeText;
    private Transform progressBarAllTimeParent;
    private float progressBarAllTimedefaultYPosition;

    void Start()
    {
        //~// Get references
        hPatchController = GameObject.Find("Player").GetComponent<PatchController>();
        hPlayerController = GameObject.Find("Player").GetComponent<PlayerController>();

        //highlight color definition
        pathNormalColor = new Color(255f / 255f, 255f / 255f, 255f / 255f);
        pathHighlightColor = new Color(0.91f, 0.45f, 0f);

        tMapTilesParent = transform.Find("Map/TilesParent");

        tLocationMarker = tMapTilesParent.Find("LocationMarker");

        progressBarOneTimePanel = GameObject.Find("ProgressBarOneTime/ProgressBar/Clipper").GetComponent<UIPanel>();
        progressBarOneTime = GameObject.Find("ProgressBarOneTime/ProgressBar/Clipper/bar").GetComponent<UISprite>();
        explorationPercentageOneTimeText = transform.Find("ProgressBarOneTime/ProgressBarForeground/ProgressText/Completion_Percentage_OneTime_Text").GetComponent(typeof(UILabel)) as UILabel;

        progressBarOneTimeParent = GameObject.Find("ProgressBarOneTime").transform;
        progressBarOneTimedefaultYPosition = progressBarOneTimeParent.localPosition.y;


        progressBarAllTimePanel = GameObject.Find("ProgressBarAllTime/ProgressBar/Clipper").GetComponent<UIPanel>();
        progressBarAllTime = GameObject.Find("ProgressBarAllTime/ProgressBar/Clipper/bar").GetComponent<UISprite>();
        explorationPercentageAllTimeText = transform.Find("ProgressBarAllTime/ProgressBarForeground/ProgressText/Completion_Percentage_AllTime_Text").GetComponent(typeof(UILabel)) as UILabel;

        progressBarAllTimeParent = GameObject.Find("ProgressBarAllTime").transform;
        progressBarAllTimedefaultYPosition = progressBarAllTimeParent.localPosition.y;


        totalNumberOfRows = hPatchController.getTotalPatchTileRows();
        totalNumberOfColums = hPatchController.getTotalPatchTileColums();
        // Must be set before the array is allocated below, since it gives the array length.
        totalNumberOfTiles = totalNumberOfRows * totalNumberOfColums;

        tileSize = new Vector2(11f, 11f);
		tileStartPosition = new Vector2 (-39f, 56f);

        tileGapHorizontal = tileSize.x;
        // Negative, so each new row is placed lower on screen than the one before it.
        tileGapVertical = -1f * tileSize.y;

        // Allocated before populateMapTiles, which writes into it by index.
        mapTilesSpritesArray = new Transform[totalNumberOfTiles];
        populateMapTiles();

        //Initialising progress bar components
        progressBarOneTimeInitPos = progressBarOneTimePanel.clipOffset;
        progressBarOneTimePanel.clipOffset = progressBarOneTimeInitPos;

        // Example: a bar sprite 205 wide gives an endpoint of 200, so 50 percent shifts the clip
        // offset by 100.
        progressBarOneTimeEndpoint = progressBarOneTime.localSize.x - 5f;

        progressBarAllTimeInitPos = progressBarAllTimePanel.clipOffset;
        progressBarAllTimePanel.clipOffset = progressBarAllTimeInitPos;

		progressBarAllTimeEndpoint = progressBarAllTime.localSize.x - 5f;

        // Paints every tile just built in the normal colour, since 0 is not above zero.
        updateMiniMapExplorationHighlights(0);
        
    }

    /// <summary>
    /// Walks PatchController's grid and creates one tile plus one background sprite per patch that
    /// has PatchProperties, placing them on an 11 by 11 grid starting at (-39, 56). Example: row 2,
    /// column 3 lands at (-39 + 33, 56 - 22) = (-6, 34).
    /// </summary>
    void populateMapTiles()
    {
        PatchGridRow patchRow;
        PatchProperties patchProperties;
        UISprite mapTileSprite, mapTileBGSprite;
        float posX = tileStartPosition.x, posY = tileStartPosition.y;



        for (int rowCount = hPatchController.patchTileRow.Length, r = 0; r < rowCount; r++)
        {
            patchRow = hPatchController.patchTileRow[r];

            for (int columnCount = patchRow.column.Length, c = 0; c < columnCount; c++)
            {
                patchProperties = patchRow.column[c].GetComponent<PatchProperties>();

                // Uses the total column count rather than this row's length, so a row longer than
                // that total would overwrite slots of the next row.
                int arrayPos = (r * totalNumberOfColums) + c;
                // Cleared first so a patch without PatchProperties leaves a null slot that the
                // highlight and location methods skip.
                mapTilesSpritesArray[arrayPos] = null;

                if (null != patchProperties)
                {
                    GameObject goMapTile = Instantiate(this.goMapTile);
                    goMapTile.name = "Tile_" + r + "_" + c;
                    goMapTile.transform.parent = tMapTilesParent;

                    GameObject goMapTileBG = Instantiate(this.goMapTileBG);
                    goMapTileBG.name = "BuildingVisual";
                    // The background is a child of the tile, so it follows the tile's position and
                    // rotation.
                    goMapTileBG.transform.parent = goMapTile.transform;

                    goMapTile.GetComponent<UISprite>().width = (int)tileSize.x;
                    goMapTile.GetComponent<UISprite>().height = (int)tileSize.y;
                    goMapTileBG.GetComponent<UISprite>().width = (int)tileSize.x;
                    goMapTileBG.GetComponent<UISprite>().height = (int)tileSize.y;

                    goMapTile.transform.localPosition = new Vector3(posX, posY, 0f);

                    Vector3 nodeRotation = patchRow.column[c].transform.Find("Nodes").localEulerAngles;
                    // Copies the patch's Nodes rotation with the z sign flipped so the tile turns
                    // the opposite way on the map.
                    nodeRotation.z *= -1f;
					goMapTile.transform.localEulerAngles = nodeRotation;

                    goMapTileBG.transform.localPosition = Vector3.zero;
                    goMapTileBG.transform.localEulerAngles = Vector3.zero;

                    mapTileSprite = goMapTile.GetComponent<UISprite>();
                    mapTileBGSprite = goMapTileBG.GetComponent<UISprite>();

                    // Types other than these three keep whatever sprite names the prefabs carry.
                    if (PatchTypes.Straight == patchProperties.patchType)
                    {
                        mapTileSprite.spriteName = "path_straight";
						mapTileBGSprite.spriteName = "path_straight_B";
                    }

                    else if (PatchTypes.Right == patchProperties.patchType)
                    {
                        mapTileSprite.spriteName = "path_right";
						mapTileBGSprite.spriteName = "path_right_B";
                    }

                    else if (PatchTypes.T == patchProperties.patchType)
                    {
                        mapTileSprite.spriteName = "path_t";
						mapTileBGSprite.spriteName = "path_t_B";
                    }

                    mapTilesSpritesArray[arrayPos] = goMapTile.transform;

                }
                
                // Advances even for empty patches so later columns keep their grid place.
                posX += tileGapHorizontal;				
				

            }
            posY += tileGapVertical;
            posX = tileStartPosition.x;// reset to start horisontal position
        }
    }

   	/// <summary>
   	/// Colours each tile from the status at the same index, so the array must be at least as long
   	/// as the tile array; values above zero highlight.
   	/// </summary>
   	public void updateMiniMapExplorationHighlights(int[] explorationStatusArray)
    {
        for (int tilesArrayCount = mapTilesSpritesArray.Length, a = 0; a < tilesArrayCount; a++)
        {
            if (null != mapTilesSpritesArray[a])
            {
                mapTilesSpritesArray[a].GetComponent<UISprite>().color = colourForMapTileHighlight(explorationStatusArray[a]);
            }
        }
    }

    /// <summary>
    /// Applies one status to all tiles; 0 clears every highlight.
    /// </summary>
    public void updateMiniMapExplorationHighlights(int givenValue)
    {
        for (int tilesArrayCount = mapTilesSpritesArray.Length, a = 0; a < tilesArrayCount; a++)
        {
            if (null != mapTilesSpritesArray[a])
            {
                mapTilesSpritesArray[a].GetComponent<UISprite>().color = colourForMapTileHighlight(givenValue);
            }
        }
    }


    /// <summary>
    /// Moves the marker onto the tile at the given grid cell and flips it to face the player's
    /// horizontal heading. The alsoShow argument is not read.
    /// </summary>
    public void updateCurrentLocation(int row, int column, bool alsoShow)
    {
        int arrayPos = (row * totalNumberOfColums) + column;

        if (null != mapTilesSpritesArray[arrayPos])
        {
            if (arrayPos > -1 && arrayPos < totalNumberOfTiles)
            {
				tLocationMarker.position = mapTilesSpritesArray[arrayPos].position;

                tLocationMarker.gameObject.SetActive(true);

                Directions initialDirection = hPlayerController.getCurrentDirection();

                // North or South is not a side-view facing, so it falls back to the previous
                // direction and then to West.
                if (initialDirection != Directions.East && initialDirection != Directions.West)
                {
                    initialDirection = hPlayerController.getPreviousDirection();

                    if (initialDirection != Directions.East && initialDirection != Directions.West)
                    {
                        initialDirection = Directions.West;
                    }
                }

                if (Directions.East == initialDirection)
                {
                    // A negative x scale mirrors the marker to face East; West keeps the normal
                    // scale.
                    tLocationMarker.localScale = new Vector3(-1f, 1f, 1f);
                }

                else
                {
                    tLocationMarker.localScale = new Vector3(1f, 1f, 1f);
                }

            
            }
            else
            {
               tLocationMarker.gameObject.SetActive(false);
            }

        }
    }

    public void updateProgressBarOneTime(float givenPercentage)
    {
        // Rounds to one decimal: 37.46 becomes 374.6, then 375, then 37.5.
        givenPercentage = (Mathf.Round(givenPercentage * 10f)) / 10f;

        explorationPercentageOneTimeText.text = "This Run: " + givenPercentage + "%";


        // Slides the clip window from its start position by the share of the endpoint; 0 percent
        // keeps the start, 100 percent moves it the whole endpoint.
        progressBarOneTimePanel.clipOffset = new Vector2(progressBarOneTimeInitPos.x + (progressBarOneTimeEndpoint * (givenPercentage / 100f)), progressBarOneTimeInitPos.y);
    }

    public void updateProgressBarAllTIme(float givenPercentage)
    {
        givenPercentage = (Mathf.Round(givenPercentage * 10f)) / 10f;

        explorationPercentageAllTimeText.text = "All Time: " + givenPercentage + "%";


        progressBarAllTimePanel.clipOffset = new Vector2(progressBarAllTimeInitPos.x + (progressBarAllTimeEndpoint * (givenPercentage / 100f)), progressBarAllTimeInitPos.y);
    }

    /// <summary>
    /// The This Run bar shows only while a run is in progress; the All Time bar is always shown.
    /// </summary>
    public void launchedDuringOrAfterARun(bool currentRun)
    {
        progressBarOneTimeParent.gameObject.SetActive(currentRun);
        progressBarAllTimeParent.gameObject.SetActive(true);

    }

    private Color colourForMapTileHighlight(int highlightState)
    {
        // Any status above zero highlights; zero and negative values give the normal colour.
        return ((highlightState > 0) ? pathHighlightColor : pathNormalColor);
    }

}
