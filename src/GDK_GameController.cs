using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
using BrireLio.GameDevKit.GameController;
using Sirenix.OdinInspector;

/// <summary>
/// This class controls everything related to current level and player
/// </summary>
public class GDK_GameController : MonoBehaviour
{
    #region Declarations

    #region Scenes
    [VerticalGroup("GameController", PaddingTop = 5)]
    [BoxGroup("GameController/Scene Settings")]
    [SerializeField] private Scenes PreviousScene;

    [BoxGroup("GameController/Scene Settings")]
    [SerializeField] private Scenes NextScene;

    [BoxGroup("GameController/Scene Settings")]
    [SerializeField] private bool EnableLoadingScreen;
    #endregion

    #region Debug

    #region Level
    [VerticalGroup("Debug", PaddingTop = 5)]
    [FoldoutGroup("Debug/Debug Information")]
    [Title("Level Info", horizontalLine: true, bold: true)]
    [SerializeField, CustomValueDrawer("TotalLevels")] private int StartLevel;
    #endregion

    #region Player
    [FoldoutGroup("Debug/Debug Information")]
    [Title("Player Info", horizontalLine: true, bold: true)]
    [SerializeField] private bool DebugStartPlayer;
    [FoldoutGroup("Debug/Debug Information"), CustomValueDrawer("TotalPlayers"), ShowIf("DebugStartPlayer", true)]
    [SerializeField] private int StartPlayer;
    #endregion

    #region Timer
    [FoldoutGroup("Debug/Debug Information")]
    [Title("Timer Info", horizontalLine: true, bold: true)]
    [FoldoutGroup("Debug/Debug Information")]
    [InlineButton("IncreaseTime"), DisableInEditorMode]
    [SerializeField] private int LevelTime;
    #endregion

    #region Objectives
    [FoldoutGroup("Debug/Debug Information")]
    [Title("Objectives Info", horizontalLine: true, bold: true)]
    [ReadOnly]
    [SerializeField] private int TotalObjectives;
    [FoldoutGroup("Debug/Debug Information")]
    [ReadOnly]
    [SerializeField] private int CompletedObjectives;
    [FoldoutGroup("Debug/Debug Information")]
    [ReadOnly]
    [SerializeField] private int RemainingObjectives;

    private bool EnableAd = false;
    private int SequenceID;
    private int currentLevel;
    private int currentPlayer;
    private int minutes;
    private int seconds;
    string currentTime;
    int Rewardamount;
    int ObjectiveMarkerCount;
    #endregion
    #endregion

    #region UI
    [VerticalGroup("UI", PaddingTop = 5)]
    [FoldoutGroup("UI/UI Panels")]
    [Indent(level: 1)]
    [SerializeField] GamePlayUI Interface;
    #endregion
    #region Player
    [VerticalGroup("Player", PaddingTop=5)]
    [FoldoutGroup("Player/Player Settings")]
    [SerializeField] private bool DeactivateOnStart;

    [FoldoutGroup("Player/Player Settings")]
    [ListDrawerSettings(Expanded = true, ShowIndexLabels = true, DraggableItems = false, ListElementLabelName = "GetPlayerName", ShowPaging = true, NumberOfItemsPerPage = 20)]
    [SerializeField] private PlayerAttributes[] Players;
    #endregion

    #region Levels
    [VerticalGroup("Level", PaddingTop = 5)]
    [FoldoutGroup("Level/Level Information")]
    [BoxGroup("Level/Level Information/Brief", showLabel: false, centerLabel: false)]
    [Tooltip("Enable this option to show a briefing screen before the level starts.")]
    [SerializeField] private bool EnableBriefing;

    [FoldoutGroup("Level/Level Information")]
    [ListDrawerSettings(Expanded = true, ShowIndexLabels = true, DraggableItems = false, ListElementLabelName = "GetLevelName", ShowPaging = true, NumberOfItemsPerPage = 20)]
    [SerializeField] private LevelData[] Levels;
    #endregion

    #region Player States
    [VerticalGroup("Failure", PaddingTop=5)]
    [FoldoutGroup("Failure/Failure States")]
    public bool EnableReason;

    [FoldoutGroup("Failure/Failure States")]
    [Tooltip("Gameover information is optional. This will not appear if un-checked.")]
    [ShowIf("EnableReason", true)]
    public GameOverReason[] Reasons;
    #endregion

    #region Delay
    [VerticalGroup("Delay", PaddingTop = 5)]
    [FoldoutGroup("Delay/Level End Delay")]
    public float GameWinDelay = 0f;
    [FoldoutGroup("Delay/Level End Delay")]
    public float GameLooseDelay = 0f;
    #endregion
    private GameObject MainPlayer;
    private Scenes CurrentScene;
    private bool StartLoadNextScene;
    private float FadeDuration = 0.5f;
    private int PlayableLevels = 10;

    #region GlobalKills

    int alliesKillCounter;
    int enemyKillCounter;

    [SerializeField]
    Text alliesKillTxt;
    [SerializeField]
    Text enemyKillTxt;

    [SerializeField]
    bool tdm;
    [SerializeField]
    bool freeall;
    [SerializeField]
    bool survivalMode;
    int badEnemyCounter = 5;
    #endregion

    #region Timer bool
    private bool once = true;
    #endregion

    [SerializeField]
    Transform txtTransform;
    [SerializeField]
    Sprite arcadeScoreSpr;
    private void IncreaseTime()
    {
        LevelTime += 30;
    }

#if UNITY_EDITOR
    /// <summary>
    /// Draws StartLevel as a slider from 1 to the number of levels
    /// </summary>
    private int TotalLevels(int value, GUIContent label)
    {
        return UnityEditor.EditorGUILayout.IntSlider(label, value, 1, Levels.Length);
    }

    /// <summary>
    /// Draws StartPlayer as a slider from 1 to the number of players
    /// </summary>
    private int TotalPlayers(int value, GUIContent label)
    {
        return UnityEditor.EditorGUILayout.IntSlider(label, value, 1, Players.Length);
    }
#endif
    #endregion

    #region Unity API
    /// <summary>
    /// Runs the whole level setup in a fixed order: mode flags first, then scene, level, players,
    /// level contents, spawns, activation. Each Initialize/Setup step reads currentLevel or
    /// currentPlayer set by an earlier one, so reordering them indexes the wrong level or player.
    /// </summary>
    private void Start()
    {
        // When play started directly in the gameplay scene, the inspector mode flags are pushed
        // into GameManager; otherwise the flags chosen in earlier scenes are pulled back here, so
        // both paths end with matching values.
        if(GameManager.Instance.SessionStartScene.CompareTo( Scenes.GamePlay) == 0)
        {
            GameManager.Instance.tdm = tdm;
            GameManager.Instance.freeForAll = freeall;
            GameManager.Instance.survivalMode = survivalMode;
        }
        else
        {
            tdm = GameManager.Instance.tdm;
            freeall = GameManager.Instance.freeForAll;
            survivalMode = GameManager.Instance.survivalMode;
        }

        enemyKillTxt.text = "0";
        alliesKillTxt.text = "0";
        GameManager.Instance.InitializeGame();
        GameManager.Instance.InitializeGC();
        #region Function Calls
        InitializeScene();
        InitializeLevel();
        InitializePlayers();
        SetupCurrentLevel();
        SpawnPlayers();
        ActivateCurrentLevel();
        #endregion
        AdsManager.SceneLoadEvent( CurrentScene.ToString(), currentLevel);

        // Outside team deathmatch only one score is shown: the allies score moves to txtTransform,
        // takes the arcade sprite, and the enemy score box is hidden.
        if(!tdm)
        {
            alliesKillTxt.transform.parent.position = txtTransform.position;
            alliesKillTxt.transform.parent.GetComponent<Image>().sprite = arcadeScoreSpr;
            enemyKillTxt.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sorts a death by object name: a name containing "Bad" counts toward the allies score, any
    /// other name toward the enemy score. Scores are parsed back from the on-screen text, so that
    /// text must stay a plain integer.
    /// </summary>
    public void PlayerDead(string objName)
    {
        if(objName.Contains("Bad"))
        {
            alliesKillCounter++;
            if (!survivalMode)
            {
                GameManager.Instance.ObjectiveComplete();
                // Normal modes add 10 per kill and complete one objective; survival mode adds 1
                // and reports to the wave manager instead.
                alliesKillTxt.text = (int.Parse(alliesKillTxt.text) + 10).ToString();
            }
            else
            {
                FindObjectOfType<WaveManagerP>().EnemyDead();
                alliesKillTxt.text = (int.Parse(alliesKillTxt.text) + 1).ToString();
            }
            
            if (freeall)
            {
                // In free for all, once badEnemyCounter (starting at 5) reaches zero every AI is
                // switched to hunting the player. The check is == 0, so this fires on exactly that
                // kill and not again.
                badEnemyCounter--;
                if(badEnemyCounter == 0)
                {
                    var enemies = FindObjectsOfType<AI>();
                    for (int i = 0; i < enemies.Length; i++)
                    {
                        enemies[i].huntPlayer = true;
                    }
                }
            }
        }
        else
        {
            // In free for all a non-"Bad" death also counts as an objective, so both kinds of kill
            // move the level toward completion.
            if(freeall)
                GameManager.Instance.ObjectiveComplete();
            enemyKillCounter++;
            enemyKillTxt.text = (int.Parse(enemyKillTxt.text) + 10).ToString();
        }
    }

    #endregion

    #region Function Calls

    #region Scene
    private void InitializeScene()
    {
        // Unfreeze Scene
        Time.timeScale = 1;

        GameManager.Instance.CurrentGameState = GameState.None;

        // Assign Current scene
        CurrentScene = Scenes.GamePlay;

        PlayableLevels = GDKSettings.GetPlayableLevels();
        FadeDuration = GDKSettings.GetFadeDuration();
        SequenceID = GDKSettings.GetCurrentSceneSequenceID(CurrentScene);
        EnableAd = GDKSettings.GetCurrentSceneAdStatus(CurrentScene);

        AudioListener.pause = false;

        // Hide Panels
        Interface.PauseScreen.SetActive(false);
        Interface.LevelBrief.SetActive(false);
        Interface.LevelFailed.SetActive(false);
        Interface.LevelComplete.SetActive(false);
        Interface.GameComplete.SetActive(false);
        Interface.RewardsPanel.SetActive(false);
        Interface.GameTimer.SetActive(false);
        Interface.ReasonPanel.SetActive(false);
    }
    #endregion

    #region Level
    /// <summary>
    /// Initialze All Levels
    /// </summary>
    private void InitializeLevel()
    {
        // Deactivate all Levels
        if (Levels.Length > 0)
        {
            for (int i = 0; i < Levels.Length; i++)
            {
                Levels[i].LevelObject.SetActive(false);
            }

            // currentLevel and currentPlayer are 1-based from here on. The primary player's
            // PlayerIndex is 0-based, hence the + 1. Example: PlayerIndex 2 gives currentPlayer 3,
            // which is Players[2]. A scene not listed leaves both at 0, and later [currentLevel -
            // 1] lookups then fail.
            switch (GameManager.Instance.SessionStartScene)
            {
                case Scenes.SplashScreen:
                case Scenes.LoadingScreen:
                case Scenes.MainMenu:
                case Scenes.LevelSelection:
                    currentLevel = GameManager.Instance.CurrentLevel;
                    if (DebugStartPlayer)
                    {
                        currentPlayer = StartPlayer;
                    }
                    else
                    {
                        currentPlayer = Levels[(currentLevel - 1)].PrimaryPlayer.PlayerIndex + 1;
                    }
                    break;
                case Scenes.PlayerSelection:
                    currentLevel = GameManager.Instance.CurrentLevel;
                    currentPlayer = GameManager.Instance.CurrentPlayer;
                    break;
                case Scenes.GamePlay:
                    currentLevel = StartLevel;
                    if (DebugStartPlayer)
                    {
                        currentPlayer = StartPlayer;
                    }
                    else
                    {
                        currentPlayer = Levels[currentLevel - 1].PrimaryPlayer.PlayerIndex + 1;
                    }
                    break;
            }

            // Written back so the debug inspector shows the level and player actually in use.
            StartLevel = currentLevel;
            StartPlayer = currentPlayer;
        }
        else
        {
            Debug.LogError("You have not defined any levels in the editor!");
        }
    }
    #endregion

    #region Players

    /// <summary>
    /// Initilaize Players by enabling them and setting their attributes
    /// </summary>
    private void InitializePlayers()
    {
        // Deactivate players and set thier control buttons to be invisible and unresponsive
        if (Players.Length > 0)
        {
            for (int i = 0; i < Players.Length; i++)
            {
                if (DeactivateOnStart)
                {
                    Players[i].PlayerObject.SetActive(false);
                }

                Players[i].PlayerControls.alpha = 0f;
                Players[i].PlayerControls.interactable = false;
                Players[i].PlayerControls.blocksRaycasts = false;
            }
        }
        else if (Players.Length == 0)
        {
            Debug.LogError("No Players have been assigned in the inspector !");
        }
    }

    /// <summary>
    /// Used to spawn current level's players from the cache
    /// </summary>
    private void SpawnPlayers()
    {
        // Spawns only when currentPlayer (1-based) fits in Players; for example, with 4 players,
        // currentPlayer 4 is accepted and 5 is not.
        if (Players.Length > 0 && Players.Length >= currentPlayer)
        {
            // Spawn primary player
            if (Levels[currentLevel - 1].PrimaryPlayer.PlayerIndex >= 0 && Levels[currentLevel - 1].PrimaryPlayer.PlayerIndex < Players.Length)
            {
                SetObjectPosition(Players[currentPlayer - 1].PlayerObject, Levels[currentLevel - 1].PrimaryPlayer.SpawnPoint);

                // Switch to primary player and enable its controls
                SwitchPlayer(currentPlayer, true);
            }
            // Check whether secondary allies are enabled or not
            if (Levels[currentLevel - 1].EnableSecondaryPlayers)
            {
                if (Levels[currentLevel - 1].SecondaryPlayers.Length > 0)
                {
                    // Spawn secondary players
                    for (int i = 0; i < Levels[currentLevel - 1].SecondaryPlayers.Length; i++)
                    {
                        // Check whether secondary player id is of primary player or not
                        if (Levels[currentLevel - 1].SecondaryPlayers[i].PlayerIndex != Levels[currentLevel - 1].PrimaryPlayer.PlayerIndex)
                        {
                            if (Levels[currentLevel - 1].SecondaryPlayers[i].PlayerIndex >= 0 && Levels[currentLevel - 1].SecondaryPlayers[i].PlayerIndex < Players.Length)
                            {
                                SetObjectPosition(Players[Levels[currentLevel - 1].SecondaryPlayers[i].PlayerIndex].PlayerObject, Levels[currentLevel - 1].SecondaryPlayers[i].SpawnPoint);
                            }
                            else
                            {
                                Debug.LogError("Player at Index->" + Levels[currentLevel - 1].SecondaryPlayers[i].PlayerIndex + " has not been assigned in the inspector !");
                            }
                        }
                        else
                        {
                            Debug.LogError("Secondary player at Index->" + Levels[currentLevel - 1].SecondaryPlayers[i].PlayerIndex + " already specified as primary !");
                        }
                    }
                }
                else
                {
                    Debug.LogWarning("You have not specified any secondary players for Level->" + currentLevel);
                }
            }
        }
        else if (Players.Length <= currentPlayer && Players.Length != 0)
        {
            Debug.LogError("Player->" + currentPlayer + " has not been assigned in the inspector !");
        }
    }

    /// <summary>
    /// Deactivate current player and activate the player at index
    /// </summary>
    /// <param name="PlayerIndex"></param>
    /// <param name="DisableCurrentPlayer"></param>
    public void SwitchPlayer(int PlayerIndex, bool DisableCurrentPlayer = false)
    {
        // PlayerIndex is 1-based; an index past the end logs instead of throwing. Zero or negative
        // is not checked and fails in ActivatePlayer.
        if ((PlayerIndex - 1) > Players.Length - 1)
        {
            Debug.LogError("Player at index-> " + PlayerIndex + " does not exist !");
        }
        else
        {
            // MainPlayer is null on the first switch, so nothing is deactivated then.
            if (MainPlayer != null)
            {
                DeactivatePlayer(currentPlayer, DisableCurrentPlayer);
            }

            // The player at PlayerIndex becomes the current one, whose controls are enabled.
            currentPlayer = PlayerIndex;
            SwitchControls();
            // Activate Selected Player
            ActivatePlayer(PlayerIndex);
        }
    }

    /// <summary>
    /// Simply activates the player gameobject
    /// </summary>
    /// <param name="PlayerIndex"></param>
    private void ActivatePlayer(int PlayerIndex)
    {
        MainPlayer = Players[PlayerIndex - 1].PlayerObject;

        MainPlayer.SetActive(true);
    }

    /// <summary>
    /// Simply deactives the player gameobject
    /// </summary>
    /// <param name="PlayerIndex"></param>
    /// <param name="DisablePlayer"></param>
    private void DeactivatePlayer(int PlayerIndex, bool DisablePlayer)
    {
        if (DisablePlayer)
        {
            MainPlayer.SetActive(false);
        }
    }

    /// <summary>
    /// Deactivate all player controls and activate the current player's controls
    /// </summary>
    private void SwitchControls()
    {
        for (int i = 0; i < Players.Length; i++)
        {
            Players[i].PlayerControls.alpha = 0f;
            Players[i].PlayerControls.interactable = false;
            Players[i].PlayerControls.blocksRaycasts = false;
        }

        Players[currentPlayer - 1].PlayerObject.SetActive(true);
        Players[currentPlayer - 1].PlayerControls.alpha = 1f;
        Players[currentPlayer - 1].PlayerControls.interactable = true;
        Players[currentPlayer - 1].PlayerControls.blocksRaycasts = true;
    }
    #endregion

    #region SetupLevel
    /// <summary>
    /// Sets up current level spawn points for players and items for a particular level
    /// </summary>
    private void SetupCurrentLevel()
    {
        // Deactivate all objective markers
        if (Levels[currentLevel - 1].Objectives.Length > 0)
        {
            for (int i = 0; i < Levels[currentLevel - 1].Objectives.Length; i++)
            {
                if (Levels[currentLevel - 1].Objectives[i].ObjectiveMarker != null)
                {
                    Levels[currentLevel - 1].Objectives[i].ObjectiveMarker.SetActive(false);
                }

                if (Levels[currentLevel - 1].Objectives[i].Instruction == string.Empty)
                {
                    Debug.LogWarning("Please write insctruction for Level->" + currentLevel + " Objective->" + (i + 1) + " in the inspector !");
                }
            }
        }
        else if (Levels[currentLevel - 1].Objectives.Length == 0)
        {
            Debug.LogError("No Objectives have been defined in the inspector !");
        }

        // Keep in mind this will spawn all items in a scene not only taking objectives into consideration
        // Spawn items in the spawn points
        if (Levels[currentLevel - 1].Items.Length > 0)
        {
            for (int i = 0; i < Levels[currentLevel - 1].Items.Length; i++)
            {
                SetObjectPosition(Levels[currentLevel - 1].Items[i].Item, Levels[currentLevel - 1].Items[i].SpawnPoint);
            }
        }

        // Check whether rewards are enabled or not
        if (Levels[currentLevel - 1].EnableRewards && Levels[currentLevel - 1].LevelRewards.Length == 0)
        {
            Debug.LogError("No Rewards have been defined in the inspector !");
        }
    }

    /// <summary>
    /// Sets the position of game object to the transform position and rotation
    /// </summary>
    /// <param name="Object"></param>
    /// <param name="Position"></param>
    private void SetObjectPosition(GameObject Object, Transform Position)
    {
        Object.transform.position = Position.position;
        Object.transform.rotation = Position.rotation;
    }

    /// <summary>
    /// Activates current level, player and gameplay attributes like : Objective, Timer ,Brief and briefing instructions
    /// </summary>
    private void ActivateCurrentLevel()
    {
        // The last three Levels entries are skipped here; the code treats Levels[10], [11] and
        // [12] as the free for all, team deathmatch and survival maps. Levels must therefore hold
        // at least 13 entries, with 10 normal levels before them. Every normal level other than
        // the current one is destroyed, along with each skipped level's spawn-point parent.
        for (int i = 0; i < Levels.Length-3; i++)
        {
            if (i == (currentLevel - 1))
            {

                // In a game mode the selected level slot activates the mode map instead of its own
                // object.
                if(!tdm && !freeall && !survivalMode)
                {
                    Levels[i].LevelObject.SetActive(true);
                }
                else if(freeall)
                {
                    Levels[10].LevelObject.SetActive(true);
                }
                else if(tdm)
                {
                    Levels[11].LevelObject.SetActive(true);
                }
                else if(survivalMode)
                {
                    Levels[12].LevelObject.SetActive(true);
                }
            }
            else
            {
                Destroy(Levels[i].LevelObject);
            }
            // Destroy all level spawnpoint parents
            Destroy(Levels[i].PrimaryPlayer.SpawnPoint.transform.parent.gameObject);
        }


        if (tdm)
        {
            TotalObjectives = Levels[11].Objectives.Length;
            RemainingObjectives = Levels[11].Objectives.Length;
        }
        else if (freeall)
        {
            TotalObjectives = Levels[10].Objectives.Length;
            RemainingObjectives = Levels[10].Objectives.Length;
        }
        else if (survivalMode)
        {
            TotalObjectives = Levels[12].Objectives.Length;
        }
        else
        {
            TotalObjectives = Levels[currentLevel - 1].Objectives.Length;
        }
        // Overwrites the RemainingObjectives values set above; both always end equal to
        // TotalObjectives.
        RemainingObjectives = TotalObjectives;
        CompletedObjectives = 0;
        GameManager.Instance.Objectives = TotalObjectives;

        // Set current level level time
        LevelTime = (Levels[currentLevel - 1].Minutes * 60) + Levels[currentLevel - 1].Seconds;

        // Setup Timer
        if (Levels[currentLevel - 1].EnableTimer)
        {
            Interface.GameTimer.SetActive(true);

            // Set current level timer
            minutes = Levels[currentLevel - 1].Minutes;
            seconds = Levels[currentLevel - 1].Seconds;
            currentTime = string.Format("{0:00}:{1:00}", minutes, seconds);
            Interface.TimerText.text = currentTime;
            // Ticks once per second by name; LevelStatusVerified later stops it with CancelInvoke.
            InvokeRepeating("GameTimer", 0f, 1f);
        }
        else
        {
            Interface.GameTimer.SetActive(false);
        }

        // Activate Objective
        if (Levels[currentLevel - 1].Objectives.Length > 0)
        {
            // Activate first objective in a level
            ActivateObjective();
        }
    }

    /// <summary>
    /// Activates current objective checkpoint
    /// </summary>
    private void ActivateObjective()
    {
        // ObjectiveMarkerCount is how many objectives have been shown so far. At 0 the first
        // marker is shown; at Objectives.Length the last one is hidden; otherwise the previous
        // marker is swapped for the next.
        if (ObjectiveMarkerCount == 0)
        {
            if (Levels[currentLevel - 1].Objectives[ObjectiveMarkerCount].ObjectiveMarker != null)
            {
                Levels[currentLevel - 1].Objectives[ObjectiveMarkerCount].ObjectiveMarker.SetActive(true);
            }
            // Wait until player presses any button or clicks on screen to hide level briefs
            ObjectiveInstruction();
        }
        else if (ObjectiveMarkerCount == Levels[currentLevel - 1].Objectives.Length)
        {
            if (Levels[currentLevel - 1].Objectives[(ObjectiveMarkerCount - 1)].ObjectiveMarker != null)
            {
                Levels[currentLevel - 1].Objectives[(ObjectiveMarkerCount - 1)].ObjectiveMarker.SetActive(false);
            }
        }
        else
        {
            if (Levels[currentLevel - 1].Objectives[(ObjectiveMarkerCount - 1)].ObjectiveMarker != null)
            {
                Levels[currentLevel - 1].Objectives[(ObjectiveMarkerCount - 1)].ObjectiveMarker.SetActive(false);
            }
            if (Levels[currentLevel - 1].Objectives[ObjectiveMarkerCount].ObjectiveMarker != null)
            {
                Levels[currentLevel - 1].Objectives[ObjectiveMarkerCount].ObjectiveMarker.SetActive(true);
            }

            // Wait until player presses any button or clicks on screen to hide level briefs
            ObjectiveInstruction();
        }
    }

    /// <summary>
    /// Shows the briefing for next level objective
    /// </summary>
    private void ObjectiveInstruction()
    {
        // Advanced before the brief is shown, so the next ActivateObjective moves on to the
        // following objective.
        ObjectiveMarkerCount++;

        // Assign brief of the current objective (brief of objective depends upon the level index)
        if (this.EnableBriefing && CompletedObjectives==0)
        {
            // The briefing runs only before any objective is complete. For game modes it also
            // moves currentLevel onto the mode's slot (11, 12 or 13), so later [currentLevel - 1]
            // lookups read the mode map's data.
            if (freeall)
            {
                GameManager.Instance.Objectives = 10;
                RemainingObjectives = 10;
                TotalObjectives = 11;
                RemainingObjectives = 11;
                currentLevel = 11;
                Interface.BriefingText.text = "This is Free for All Battle Royale. Be the last one to survive.";
            }
            else if (tdm)
            {
                currentLevel = 12;
                Interface.BriefingText.text = "Team up & fight the opponent team to win the battle.";
            }
            else if (survivalMode)
            {
                currentLevel = 13;
                Interface.BriefingText.text = "Survive the enemy waves as long as you can in the royale survival mode.";
            }
            else
            {
                Interface.BriefingText.text = Levels[currentLevel - 1].LevelBrief;
                txtTransform.parent.gameObject.SetActive(false);
            }
            Interface.LevelBrief.SetActive(true);
            // Time is slowed to a near-zero scale rather than 0, so the game looks paused while
            // time still moves a little. HideLevelBrief sets it back to 1.
            Time.timeScale = 0.00001f;
            GameManager.Instance.CurrentGameState = GameState.GamePaused;
        }
        
        // once makes the Delay coroutine start a single time per scene load, whatever number of
        // objectives is shown.
        if (once)
            StartCoroutine(Delay());
            
    }

    IEnumerator Delay()
    {
        once = false;
        yield return new WaitForSeconds(0.0001f);
        pauseScript.PauseToggle(false);
    }

    /// <summary>
    /// Monitors currnt level timer
    /// </summary>
    private void GameTimer()
    {
        // Counts only while the game is neither paused nor lost.
        if (!GameManager.Instance.CurrentGameState.Equals(GameState.GamePaused) && !GameManager.Instance.CurrentGameState.Equals(GameState.GameLoose))
        {
            // Decrease time every second
            if (LevelTime >= 0 && !GameManager.Instance.CurrentGameState.Equals(GameState.GameLoose) && GameManager.Instance.Objectives > 0)
            {
                LevelTime--;
            }

            minutes = LevelTime / 60;
            seconds = (LevelTime % 60);
            currentTime = string.Format("{0:00}:{1:00}", minutes, seconds);
            Interface.TimerText.text = currentTime;

            // In the last 15 seconds the text turns red and a countdown sound plays on each tick.
            if (LevelTime <= 15 && LevelTime > 0)
            {
                // Warn make timer text RED
                Interface.TimerText.color = Color.red;
                if (GameManager.Instance.IsSFXControllerAvailable())
                {
                    // Play countdown music
                    GDK_SFXController.Instance.PlaySingleSFX(SoundType.CountDown);
                }
            }
            else if (LevelTime == 0 && (!GameManager.Instance.CurrentGameState.Equals(GameState.GameLoose)) && GameManager.Instance.Objectives > 0)
            {

                // Show level failed screen
                GameManager.Instance.GameLoose(0);
            }
        }
    }

    /// <summary>
    /// Checks the current level's status (game compeleted or not), calculates rewards and displays appropriate ui and ads
    /// </summary>
    public void CheckLevelStatus(int ReasonIndex)
    {
        // Each call that is not a loss completes one objective and runs its callback, indexed by
        // CompletedObjectives before the increment. Extra calls after all objectives are done
        // leave the count unchanged.
        if (CompletedObjectives != TotalObjectives && !GameManager.Instance.CurrentGameState.Equals(GameState.GameLoose))
        {
            if (Levels[currentLevel - 1].Objectives[CompletedObjectives].OnObjectiveComplete != null)
            {
                Levels[currentLevel - 1].Objectives[CompletedObjectives].OnObjectiveComplete.Invoke();
            }
            CompletedObjectives++;
        }

        if (GameManager.Instance.CurrentGameState.Equals(GameState.GameLoose))
        {
            if (EnableReason)
            {
                // Assign level failed reaon
                SetGameOverReason(ReasonIndex);
            }
            // Stop background music loop
            if (GameManager.Instance.IsSFXControllerAvailable())
            {
                GDK_SFXController.Instance.StopMusicLoop();
                // Play level failed sound
                GDK_SFXController.Instance.PlaySingleSFX(SoundType.LevelFailed);
            }
            StartCoroutine(LevelStatusVerified());
        }
        else if ((GameManager.Instance.Objectives > 0) && (!GameManager.Instance.CurrentGameState.Equals(GameState.GameLoose)))
        {
            RemainingObjectives = GameManager.Instance.Objectives;
            // Activate next objective
            if (Levels[currentLevel - 1].Objectives.Length != 0)
            {
                ActivateObjective();
            }
            else
            {
                Debug.LogWarning("No Objectives have been defined in the inspector !");
            }
        }
        else if ((GameManager.Instance.Objectives == 0) && (!GameManager.Instance.CurrentGameState.Equals(GameState.GameLoose)))
        {
            RemainingObjectives = GameManager.Instance.Objectives;
            // Activate next objective
            if (Levels[currentLevel - 1].Objectives.Length != 0)
            {
                ActivateObjective();
            }
            else
            {
                Debug.LogWarning("No Objectives have been defined in the inspector !");
            }
            // Check whether rewards are enabled or not
            if (Levels[currentLevel - 1].EnableRewards)
            {
                // Calculate rewards depending upon level time and display it
                GiveRewards();
                // Save current rewards and level
                GDK_SaveLoad.SaveProgress();
            }
            // Stop background music loop
            if (GameManager.Instance.IsSFXControllerAvailable())
            {
                GDK_SFXController.Instance.StopMusicLoop();
                // Play level complete sound
                GDK_SFXController.Instance.PlaySingleSFX(SoundType.LevelComplete);
            }
            StartCoroutine(LevelStatusVerified());
        }
    }

    /// <summary>
    /// Shows the level end UI and an ad
    /// </summary>
    /// <returns></returns>
    private IEnumerator LevelStatusVerified()
    {
        // Stops the repeating timer so LevelTime is fixed for the reward calculation and the
        // countdown cannot trigger a loss later.
        CancelInvoke();
        if (GameManager.Instance.CurrentGameState.Equals(GameState.GameLoose))
        {
            yield return new WaitForSeconds(GameLooseDelay);
            Interface.LevelFailed.SetActive(true);
            AdsManager.LevelFailedEvent(currentLevel);
        }
        else
        {
            // Progress is saved before the win delay, so leaving during the delay still keeps the
            // unlock.
            UpdateLevel();
            yield return new WaitForSeconds(GameWinDelay);
            // Show either level complete or game complete panel
            if (currentLevel == PlayableLevels)
            {
                Interface.GameComplete.SetActive(true);
            }
            else
            {
                Interface.LevelComplete.SetActive(true);
            }
            AdsManager.LevelCompletedEvent(currentLevel);
        }

        if (Levels[currentLevel - 1].EnableRewards)
        {
            Interface.RewardsPanel.SetActive(true);
        }
        else
        {
            Interface.RewardsPanel.SetActive(false);
        }
        yield return new WaitForSeconds(0.5f);
        // Slows time near zero after the half-second wait, which gives the end panels time to
        // appear.
        Time.timeScale = 0.001f;
        ShowAds(SequenceID);
        pauseScript.PauseToggle(false);
    }

    /// <summary>
    /// Gives player level based rewards (coins and gems)
    /// </summary>
    private void GiveRewards()
    {
        // Get Reward based upon conditions
        if (Levels[currentLevel - 1].LevelRewards.Length > 0)
        {
            for (int i = 0; i < Levels[currentLevel - 1].LevelRewards.Length; i++)
            {
                Rewardamount = CalculateRewardAmount(i);
                Interface.RewardsText[i].text = Rewardamount.ToString();
                Debug.Log("Reward # " + i + "-> " + Rewardamount + " " + Levels[currentLevel - 1].LevelRewards[i].RewardType.ToString());
            }
        }
        else
        {
            Debug.LogError("No rewards have been defined in the inspector !");
        }
    }

    /// <summary>
    /// Shared fields; reward is 0 when no condition matches.
    /// </summary>
    float TimePerct;
    int reward;
    /// <summary>
    /// Calulates reward amount depending upon level time based percentage
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private int CalculateRewardAmount(int index)
    {
        // Remaining time as a percentage of the level's full time. Example: 45 s left of 150 s
        // gives 30. A level set to 0:00 divides by zero here.
        TimePerct = (float)LevelTime / ((Levels[currentLevel - 1].Minutes * 60) + Levels[currentLevel - 1].Seconds) * 100f;
        reward = 0;

        for (int j = 0; j < Levels[currentLevel - 1].LevelRewards[index].RewardConditions.Length; j++)
        {
            // Inclusive range on the truncated percentage; when ranges overlap, the last matching
            // condition wins.
            if (((int)TimePerct >= Levels[currentLevel - 1].LevelRewards[index].RewardConditions[j].MinMaxTime.x) && ((int)TimePerct <= Levels[currentLevel - 1].LevelRewards[index].RewardConditions[j].MinMaxTime.y))
            {
                reward = Levels[currentLevel - 1].LevelRewards[index].RewardConditions[j].RewardAmount;
            }
        }
        return reward;
    }

    /// <summary>
    /// If enabled shows a game over reason
    /// </summary>
    /// <param name="reasonIndex"></param>
    private void SetGameOverReason(int reasonIndex)
    {
        // Only an upper bound is checked; a negative reasonIndex is not.
        if (Reasons.Length > 0 && reasonIndex < Reasons.Length)
        {
            Interface.ReasonIcon.sprite = Reasons[reasonIndex].Icon;
            Interface.ReasonText.text = Reasons[reasonIndex].Reason;
            Interface.ReasonPanel.SetActive(true);
        }
        else
        {
            Debug.LogError("Game over reason for index " + reasonIndex + " does not exist !");
        }
    }

    #endregion
    private void UpdateLevel()
    {
        // Unlocks the next level only when the cleared level is the furthest one reached, so
        // replaying an earlier level does not advance progress.
        if (currentLevel == SaveData.Instance.Level)
        {
            // Update round robin for levels so that we can continue from where we left off
            SaveData.Instance.Level += 1;

            GDK_SaveLoad.SaveProgress();
        }
    }

    #endregion

    #region Button Methods

    public void OpenSettings()
    {
        ButtonPressedSFX();
        // Uses the same near-zero time scale as pause; CloseSettings restores full speed.
        GameManager.Instance.CurrentGameState = GameState.GamePaused;
        Interface.SettingsScreen.SetActive(true);
        if (GameManager.Instance.IsSFXControllerAvailable())
        {
            // Pause background music loop
            GDK_SFXController.Instance.PauseMusicLoop();
        }

        Time.timeScale = 0.00001f;
    }

    public void CloseSettings()
    {
        Time.timeScale = 1;

        ButtonPressedSFX();
        GameManager.Instance.CurrentGameState = GameState.GameResumed;
        if (GameManager.Instance.IsSFXControllerAvailable())
        {
            // Resume background music loop
            GDK_SFXController.Instance.ResumMusicLoop();
        }
        Interface.SettingsScreen.SetActive(false);
    }

    [SerializeField] private FPSPlayer pauseScript;
    /// <summary>
    /// Pause the game
    /// </summary>
    public void PauseGame()
    {
        ButtonPressedSFX();
        ShowAds(SequenceID);
        GameManager.Instance.CurrentGameState = GameState.GamePaused;
        Interface.PauseScreen.SetActive(true);
        if (GameManager.Instance.IsSFXControllerAvailable())
        {
            // Pause background music loop
            GDK_SFXController.Instance.PauseMusicLoop();
        }
        Time.timeScale = 0.00001f;
        pauseScript.PauseToggle(false);
    }

    /// <summary>
    /// Resume the game from where it was paused
    /// </summary>
    public void ResumeGame()
    {
        Time.timeScale = 1f;
        pauseScript.PauseToggle(true);

        ButtonPressedSFX();
        AdsManager.HideBanner();

        GameManager.Instance.CurrentGameState = GameState.GameResumed;
        if (GameManager.Instance.IsSFXControllerAvailable())
        {
            // Resume background music loop
            GDK_SFXController.Instance.ResumMusicLoop();
        }
        Interface.PauseScreen.SetActive(false);
    }

    /// <summary>
    /// This button is used to hide level brief panel
    /// </summary>
    public void HideLevelBrief()
    {
        Time.timeScale = 1f;
        pauseScript.PauseToggle(true);
        ButtonPressedSFX();
        GameManager.Instance.CurrentGameState = GameState.GameResumed;
        Interface.LevelBrief.SetActive(false);
    }

    /// <summary>
    /// This button is used to reload current level
    /// </summary>
    public void LoadCurrentLevel()
    {
        // StartLoadNextScene blocks repeat presses once a load has begun; it is never cleared
        // here, so one load per scene instance.
        if (!StartLoadNextScene)
        {
            // Stops pending end-of-level coroutines and restores time so the fade and load run at
            // normal speed.
            StopAllCoroutines();
            // Unfreeze Scene
            Time.timeScale = 1;

            ButtonPressedSFX();
            StartLoadNextScene = true;
            if (EnableLoadingScreen)
            {
                GameManager.Instance.NextSceneToLoad = CurrentScene;
                Fader.Instance.FadeIn(FadeDuration).LoadLevel(Scenes.LoadingScreen.ToString()).FadeOut(FadeDuration);
            }
            else
            {
                Fader.Instance.FadeIn(FadeDuration).LoadLevel(SceneManager.GetActiveScene().name).FadeOut(FadeDuration);
            }
        }
    }

    /// <summary>
    /// This button is used to load next level in a specific round robin pattern
    /// </summary>
    public void LoadNextLevel()
    {
        if (!StartLoadNextScene)
        {
            StopAllCoroutines();
            // Unfreeze Scene
            Time.timeScale = 1;

            AdsManager.HideBanner();
            ButtonPressedSFX();
            StartLoadNextScene = true;
            // Marks the session as coming from the loading screen, so the next gameplay scene
            // reads its level from GameManager instead of StartLevel.
            GameManager.Instance.SessionStartScene = Scenes.LoadingScreen;
            // After the last playable level there is no next level, so this goes to PreviousScene
            // instead.
            if (currentLevel != PlayableLevels)
            {
                GameManager.Instance.CurrentLevel += 1;
                if (EnableLoadingScreen)
                {
                    GameManager.Instance.NextSceneToLoad = NextScene;
                    Fader.Instance.FadeIn(FadeDuration).LoadLevel(Scenes.LoadingScreen.ToString()).FadeOut(FadeDuration);
                }
                else
                {
                    Fader.Instance.FadeIn(FadeDuration).LoadLevel(NextScene.ToString()).FadeOut(FadeDuration);
                }
            }
            else
            {
                if (EnableLoadingScreen)
                {
                    GameManager.Instance.NextSceneToLoad = PreviousScene;
                    Fader.Instance.FadeIn(FadeDuration).LoadLevel(Scenes.LoadingScreen.ToString()).FadeOut(FadeDuration);
                }
                else
                {
                    Fader.Instance.FadeIn(FadeDuration).LoadLevel(PreviousScene.ToString()).FadeOut(FadeDuration);
                }
            }
        }
    }

    /// <summary>
    /// This button is used to go back to the previous scene
    /// </summary>
    public void LoadPreviousLevel()
    {
        if (!StartLoadNextScene)
        {
            StopAllCoroutines();
            // Unfreeze Scene
            Time.timeScale = 1;
            ButtonPressedSFX();
            StartLoadNextScene = true;
            if (EnableLoadingScreen)
            {
                GameManager.Instance.NextSceneToLoad = PreviousScene;
                Fader.Instance.FadeIn(FadeDuration).LoadLevel(Scenes.LoadingScreen.ToString()).FadeOut(FadeDuration);
            }
            else
            {
                Fader.Instance.FadeIn(FadeDuration).LoadLevel(PreviousScene.ToString()).FadeOut(FadeDuration);
            }
        }
    }

    /// <summary>
    /// Controls music loop for button pressed sound
    /// </summary>
    private void ButtonPressedSFX()
    {
        if (GameManager.Instance.IsSFXControllerAvailable())
        {
            GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);
        }
    }

    /// <summary>
    /// Handles interstitial ad request
    /// </summary>
    private void ShowAds(int id)
    {
        // EnableAd comes from the scene settings read in InitializeScene; when it is off, pause
        // and level end show no ads.
        if (EnableAd)
        {
            AdsManager.ShowAdvertisement(id, CurrentScene.ToString());
            AdsManager.ShowBanner();
        }
    }

    #endregion

}
