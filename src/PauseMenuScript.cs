/*
 * Runs the pause menu: resume, quit and map buttons, two tabs switching between missions and a
 * leaderboard, a daily challenge puzzle, and per-frame score, level and timer labels. preInit,
 * called from Start, looks up controllers and button transforms, and tPauseButtons is indexed by
 * PauseMenuButtons values, so those values must match the order of pauseButtonPaths.
 * handlerPauseMenu routes a clicked button transform by comparing it against the stored ones. The
 * puzzle pieces are loaded from Resources, copied under the PuzzlePieces parent, and shown up to
 * the collected count.
 */
using UnityEngine;

public class PauseMenuScript : MonoBehaviour
{
    private MenuScript hMenuScript;
    private PowerupController hPowerupController;
    private MissionsAddonScript hMissionsAddonScript;
    private HUDController hHUDController;
    private GameController hGameController;
    /// <summary>
    /// Init is called once in preInit, right after it is found.
    /// </summary>
    private LeaderboardScript hLeaderboardScriptInPauseMenuScript;

    private Transform[] tPauseButtons;
    private int iButtonsCount;

    private GameObject goLeaderboardTab;

    private Transform puzzlePiecesParent;
    /// <summary>
    /// Holds the live piece copies and the local position, rotation and scale read from each loaded
    /// prefab.
    /// </summary>
    private DailyChallengePuzzlePieces puzzlePieces;

    private UILabel uilDailyChallengeTimer;
    private UILabel uilScore;
    private UILabel uilLevel;

    void Start()
    {
        preInit();
    }

    private void preInit()
    {
        //++Get references
        hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
        hPowerupController = GameObject.Find("Player").GetComponent<PowerupController>();
        hHUDController = GameObject.Find("GUIGroup/HUDGroup").GetComponent<HUDController>();

        hMissionsAddonScript = transform.Find("MissionsTab").GetComponent<MissionsAddonScript>();

        hGameController = GameObject.Find("Player").GetComponent<GameController>();
        hLeaderboardScriptInPauseMenuScript = transform.Find("LeaderboardTab/LeaderboardParent").GetComponent<LeaderboardScript>();
        hLeaderboardScriptInPauseMenuScript.Init();

        goLeaderboardTab = transform.Find("LeaderboardTab").gameObject;

        //++Find game objects
        string[] pauseButtonPaths = { "Home/Buttons/Button_Back", "Home/Buttons/Button_Resume", "Home/Buttons/Button_MiniMap",
                                        "Home/Buttons/Tab_Achievements", "Home/Buttons/Tab_Leaderboard"
                                        };
        iButtonsCount = pauseButtonPaths.Length;

        tPauseButtons = new Transform[iButtonsCount];


        for (int i = 0; i < iButtonsCount; i++)
        {
            tPauseButtons[i] = transform.Find(pauseButtonPaths[i]);
        }
        
        //++Daily Reward Tab UI
        puzzlePiecesParent = transform.Find("Home/DailyChallenge/PuzzlePieces");

        puzzlePieces.pieces = new GameObject[PowerupController.dailyChallengePieceCount];
        puzzlePieces.position = new Vector3[PowerupController.dailyChallengePieceCount];
        puzzlePieces.rotation = new Quaternion[PowerupController.dailyChallengePieceCount];
        puzzlePieces.scale = new Vector3[PowerupController.dailyChallengePieceCount];

        // Starts with no pieces, so the first rebuild has nothing to destroy.
        for (int i = 0; i < puzzlePieces.pieces.Length; i++)
        {
            puzzlePieces.pieces[i] = null;
        }

        uilDailyChallengeTimer = transform.Find("Home/DailyChallenge/Text_Time").GetComponent<UILabel>();
        uilScore = transform.Find("Home/Visual/Score/text").GetComponent<UILabel>();
        uilLevel = transform.Find("Home/Visual/Level/text").GetComponent<UILabel>();
    }

    private void init()
    {
        toggleShowingLeaderboardTab(false);
        hMissionsAddonScript.show();
        setActiveTab((int)PauseMenuButtons.Achievements);

        initPauseMenuDailyChallenge();
        updateDailyChallengeStatus();
    }

    /// <summary>
    /// Refreshes the daily challenge countdown, the run score rounded to a whole number and the
    /// level every frame.
    /// </summary>
    private void Update()
    {
        uilDailyChallengeTimer.text = hPowerupController.computeDailyChallengeTimer();
        uilScore.text = Mathf.RoundToInt(hHUDController.getCurrentRunAccumulatedScore()).ToString();
        uilLevel.text = hGameController.getDefaultScoreMultiplier().ToString();
    }

    public void hanleResumeButton()
    {
        handlerPauseMenu(tPauseButtons[(int)PauseMenuButtons.PauseResume]);
    }

    /// <summary>
    /// Matches by transform reference, so only the exact stored button objects trigger an action;
    /// any other transform does nothing.
    /// </summary>
    public void handlerPauseMenu(Transform buttonTransform)
    {
        if (tPauseButtons[(int)PauseMenuButtons.PauseBack] == buttonTransform)
        {//if quit button, show exit popup
            hMenuScript.showExitGamePopup("Quit to Main Menu?");
        }
        else if (tPauseButtons[(int)PauseMenuButtons.PauseResume] == buttonTransform)
        {//if play button, close the appropriate menu and set the resume game state
            hMenuScript.CloseMenu((int)Menus.PauseMenu);
            hMenuScript.iResumeGameState = (int)GameStates.GameStateResume;
        }
        else if (tPauseButtons[(int)PauseMenuButtons.PauseMaps] == buttonTransform)
        {//if map button, show map
            hMenuScript.ShowMenu((int)Menus.MiniMap);
        }
        else if (tPauseButtons[(int)PauseMenuButtons.Achievements] == buttonTransform)
        {
            // Switching to missions clears the leaderboard before hiding its tab.
            hLeaderboardScriptInPauseMenuScript.ClearLeaderboard();
            toggleShowingLeaderboardTab(false);
            hMissionsAddonScript.show();
            setActiveTab((int)PauseMenuButtons.Achievements);
        }
        else if (tPauseButtons[(int)PauseMenuButtons.PauseLeaderboards] == buttonTransform)
        {
            hMissionsAddonScript.hide();
            setActiveTab((int)PauseMenuButtons.PauseLeaderboards);
            toggleShowingLeaderboardTab(true);
            hLeaderboardScriptInPauseMenuScript.ShowLeaderboard();
        }
    }

    private void setActiveTab(int index)
    {
        // Resets every tab between Achievements and PauseLeaderboards to the inactive look and the
        // -5.69 height, then raises the chosen one to -10.4 with its active background.
        for (int j = 0, m = (int)PauseMenuButtons.PauseLeaderboards - (int)PauseMenuButtons.Achievements + 1; j < m; j++)
        {
            tPauseButtons[j + (int)PauseMenuButtons.Achievements].Find("Background_Active").GetComponent<UISprite>().enabled = false;
            tPauseButtons[j + (int)PauseMenuButtons.Achievements].Find("Background_Inactive").GetComponent<UISprite>().enabled = true;
            tPauseButtons[j + (int)PauseMenuButtons.Achievements].setLocalPosY(-5.69f);
        }

        tPauseButtons[index].Find("Background_Active").GetComponent<UISprite>().enabled = true;
        tPauseButtons[index].Find("Background_Inactive").GetComponent<UISprite>().enabled = false;
        tPauseButtons[index].setLocalPosY(-10.4f);

    }

    /// <summary>
    /// Rebuilds every piece for today's challenge, destroying the old copy first. Example path: day
    /// 3, piece 1 gives "DailyChallenge/Day03/01".
    /// </summary>
    public void initPauseMenuDailyChallenge()
    {
        for (int i = 0; i < puzzlePieces.pieces.Length; i++)
        {
            // The second test uses Unity's object truth check, which is false for an already
            // destroyed object.
            if (puzzlePieces.pieces[i] != null && puzzlePieces.pieces[i])
                Destroy(puzzlePieces.pieces[i]);

            string piecePath = "DailyChallenge/Day0" + hPowerupController.getCurrentDailyChallengeDay() + "/0" + (i + 1);
            puzzlePieces.pieces[i] = (GameObject)Resources.Load(piecePath);
            // Prefab local values are saved before instantiation because setting the parent
            // afterwards keeps world position, so they are reapplied as local values below.
            puzzlePieces.position[i] = puzzlePieces.pieces[i].transform.localPosition;
            puzzlePieces.rotation[i] = puzzlePieces.pieces[i].transform.localRotation;
            puzzlePieces.scale[i] = puzzlePieces.pieces[i].transform.localScale;
            puzzlePieces.pieces[i] = (GameObject)Instantiate(puzzlePieces.pieces[i], Vector3.zero, Quaternion.identity);
            puzzlePieces.pieces[i].transform.parent = puzzlePiecesParent.transform;
            puzzlePieces.pieces[i].transform.localPosition = puzzlePieces.position[i];
            puzzlePieces.pieces[i].transform.localRotation = puzzlePieces.rotation[i];
            puzzlePieces.pieces[i].transform.localScale = puzzlePieces.scale[i];
            // Pieces start hidden with shader strength 0; updateDailyChallengeStatus reveals the
            // collected ones.
            puzzlePieces.pieces[i].SetActive(false);
            puzzlePieces.pieces[i].GetComponent<MeshRenderer>().material.SetFloat("_Strength", 0f);
        }
    }

    private void updateDailyChallengeStatus()
    {
        // Shows the first N pieces for N collected, so N must not exceed the piece count.
        for (int i = 0; i < hPowerupController.getDailyChallengeCollectedCount(); i++)
            puzzlePieces.pieces[i].SetActive(true);
    }

    /// <summary>
    /// Clears leaderboard entries whenever the tab is hidden, then sets the tab's visibility.
    /// </summary>
    private void toggleShowingLeaderboardTab(bool givenStatus)
    {
        if (!givenStatus)
        {
            hLeaderboardScriptInPauseMenuScript.ClearLeaderboard();
        }
        goLeaderboardTab.SetActive(givenStatus);
    }
}
