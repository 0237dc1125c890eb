/*
 * Declares the serializable data a game controller is set up with. LevelData gathers one level's
 * spawns, objectives, items, timed rewards, timer and briefing. PlayerSpawn points into the
 * controller's player list by 0-based index, and RewardCondition pays an amount when the time left
 * falls in a percent range. The label methods name list entries after their object, or "None" when
 * it is unset.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace BrireLio.GameDevKit.GameController
{
    #region Enums
    /// <summary>
    /// The game's scenes; each name is the scene's name, loaded by name
    /// </summary>
    public enum Scenes { SplashScreen, LoadingScreen, MainMenu, LevelSelection, PlayerSelection, GamePlay }

    /// <summary>
    /// GameManager sets GameLoose when a level is lost; from then on ObjectiveComplete counts
    /// nothing down.
    /// </summary>
    public enum GameState { None, GamePaused, GameResumed, GameLoose }

    /// <summary>
    /// GDK_SFXController indexes its clips by (int)type, so its clip array must follow this order
    /// and cover every value.
    /// </summary>
    public enum SoundType { ButtonPressed, CountDown, LevelComplete, LevelFailed }

    public enum RewardType { Coins, Gems }
    #endregion

    #region Player
    /// <summary>
    /// The example counts a player's controls as shown only while PlayerControls.alpha is exactly
    /// 1.
    /// </summary>
    [Serializable]
    public class PlayerAttributes
    {
        public GameObject PlayerObject;
        public CanvasGroup PlayerControls;

        /// <summary>
        /// Label of the player in the inspector's list
        /// </summary>
        public string GetPlayerName()
        {
            // Unset objects label as "None", so the label never throws on a missing object.
            return PlayerObject != null ? PlayerObject.name : "None";
        }
    }
    #endregion

    #region Level
    [Serializable]
    public class PlayerSpawn
    {
        /// <summary>
        /// In the example, level 1's primary spawn uses index 0, which is "Player 1".
        /// </summary>
        [Tooltip("0-based index in the controller's Players")]
        public int PlayerIndex;
        public Transform SpawnPoint;
    }

    [Serializable]
    public class LevelObjective
    {
        public GameObject ObjectiveMarker;
        public string Instruction;
        public UnityEvent OnObjectiveComplete;
    }

    [Serializable]
    public class ItemSpawn
    {
        public GameObject Item;
        public Transform SpawnPoint;
    }

    [Serializable]
    public class RewardCondition
    {
        /// <summary>
        /// The example pays 50 coins at 0–49 percent and 100 coins at 50–100 percent.
        /// </summary>
        [Tooltip("Time left, in percent of the level's time: from x to y, both included")]
        public Vector2 MinMaxTime;
        public int RewardAmount;
    }

    [Serializable]
    public class LevelReward
    {
        public RewardType RewardType;
        public RewardCondition[] RewardConditions;
    }

    [Serializable]
    public class LevelData
    {
        public GameObject LevelObject;
        public PlayerSpawn PrimaryPlayer;
        public bool EnableSecondaryPlayers;
        public PlayerSpawn[] SecondaryPlayers;
        public LevelObjective[] Objectives;
        public ItemSpawn[] Items;
        public bool EnableRewards;
        public LevelReward[] LevelRewards;
        /// <summary>
        /// Minutes and Seconds are separate fields; the example uses 1 to 3 minutes plus 30
        /// seconds.
        /// </summary>
        public int Minutes;
        public int Seconds;
        public bool EnableTimer;
        public string LevelBrief;

        /// <summary>
        /// Label of the level in the inspector's list
        /// </summary>
        public string GetLevelName()
        {
            // Falls back to "None" in the same way as GetPlayerName.
            return LevelObject != null ? LevelObject.name : "None";
        }
    }
    #endregion

    #region UI
    [Serializable]
    public class GamePlayUI
    {
        public GameObject PauseScreen;
        public GameObject LevelBrief;
        public GameObject LevelFailed;
        public GameObject LevelComplete;
        public GameObject GameComplete;
        public GameObject RewardsPanel;
        public GameObject GameTimer;
        public GameObject ReasonPanel;
        public GameObject SettingsScreen;
        public Text TimerText;
        public Text BriefingText;
        public Text ReasonText;
        [Tooltip("One text for each of the level's rewards, in their order")]
        public Text[] RewardsText;
        public Image ReasonIcon;
    }

    [Serializable]
    public class GameOverReason
    {
        public Sprite Icon;
        public string Reason;
    }
    #endregion
}
