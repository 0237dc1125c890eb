// The engine's part: fills the gameplay scene each time the engine stand-in loads it, as its scene file
// would, and fills the controller's inspector fields by reflection, as Unity's serializer does.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BrireLio.GameDevKit.GameController;

/// <summary>
/// Holds the objects built on the latest load of the gameplay scene, so the example can read them
/// after each command; every gameplay load replaces all of them with new objects.
/// </summary>
public static class GamePlayScene
{
    #region Scene Objects
    public static GDK_GameController Controller;
    public static GamePlayUI Interface;
    public static PlayerAttributes[] Players;
    public static LevelData[] Levels;
    public static Text AlliesKillTxt;
    public static Text EnemyKillTxt;
    public static GameObject ScoreBox;
    public static FPSPlayer PauseScript;
    public static AudioSource Music;
    /// <summary>
    /// Names of levels 11, 12 and 13, in that order; Level reads it at number - 11.
    /// </summary>
    private static readonly string[] ModeMaps = { "Free For All Map", "Team Deathmatch Map", "Survival Map" };
    #endregion

    /// <summary>
    /// Fills the gameplay scene at each of its loads
    /// </summary>
    public static void Register()
    {
        // Removing before adding means a second Register call still leaves one handler, so each
        // load builds one set of scene objects, not two.
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Other scene loads, such as the level selection that the example loads first, leave every
        // field as it was.
        if (scene.name != Scenes.GamePlay.ToString())
        {
            return;
        }
        Controller = new GameObject("GameController").AddComponent<GDK_GameController>();
        // Each panel starts inactive, as Panel makes it.
        Interface = new GamePlayUI
        {
            PauseScreen = Panel("Pause Screen"),
            LevelBrief = Panel("Level Brief"),
            LevelFailed = Panel("Level Failed"),
            LevelComplete = Panel("Level Complete"),
            GameComplete = Panel("Game Complete"),
            RewardsPanel = Panel("Rewards Panel"),
            GameTimer = Panel("Game Timer"),
            ReasonPanel = Panel("Reason Panel"),
            SettingsScreen = Panel("Settings Screen"),
        };
        // Each text is made a child of the panel that holds it, so it is active in the hierarchy
        // only while that panel is.
        Interface.TimerText = Child<Text>("Timer Text", Interface.GameTimer);
        Interface.BriefingText = Child<Text>("Briefing Text", Interface.LevelBrief);
        Interface.ReasonText = Child<Text>("Reason Text", Interface.ReasonPanel);
        Interface.ReasonIcon = Child<Image>("Reason Icon", Interface.ReasonPanel);
        // Coins text first, then gems, in the same order as each level's LevelRewards.
        Interface.RewardsText = new[] { Child<Text>("Coins Text", Interface.RewardsPanel), Child<Text>("Gems Text", Interface.RewardsPanel) };
        // Three players named Player 1 to Player 3; the PlayerIndex values that Level derives (0,
        // 1 or 2) always fall inside this array.
        Players = Enumerable.Range(1, 3).Select(i => new PlayerAttributes
        {
            PlayerObject = new GameObject("Player " + i),
            PlayerControls = new GameObject("Player " + i + " Controls").AddComponent<CanvasGroup>(),
        }).ToArray();
        // Numbers 1 to 13 go to Level: ten career levels, then the three mode maps.
        Levels = Enumerable.Range(1, 13).Select(Level).ToArray();
        ScoreBox = new GameObject("Score Box");
        AlliesKillTxt = Child<Text>("Allies Score", new GameObject("Allies Score Box"));
        EnemyKillTxt = Child<Text>("Enemy Score", new GameObject("Enemy Score Box"));
        // The Image goes on the score text's parent box, reached through transform.parent, not on
        // the text object itself.
        AlliesKillTxt.transform.parent.gameObject.AddComponent<Image>();
        EnemyKillTxt.transform.parent.gameObject.AddComponent<Image>();
        PauseScript = new GameObject("FPS Player").AddComponent<FPSPlayer>();

        // Set writes fields by name, private ones included, so the controller receives its values
        // as if they had been filled in the inspector.
        Set(Controller, "PreviousScene", Scenes.LevelSelection);
        Set(Controller, "NextScene", Scenes.GamePlay);
        Set(Controller, "EnableLoadingScreen", false);
        Set(Controller, "StartLevel", 1);
        Set(Controller, "StartPlayer", 1);
        Set(Controller, "Interface", Interface);
        Set(Controller, "DeactivateOnStart", true);
        Set(Controller, "Players", Players);
        Set(Controller, "EnableBriefing", true);
        Set(Controller, "Levels", Levels);
        Set(Controller, "alliesKillTxt", AlliesKillTxt);
        Set(Controller, "enemyKillTxt", EnemyKillTxt);
        Set(Controller, "txtTransform", Child<Transform>("Arcade Score Position", ScoreBox));
        Set(Controller, "arcadeScoreSpr", new Sprite("Arcade Score"));
        Set(Controller, "pauseScript", PauseScript);
        Controller.EnableReason = true;
        // Index 0 is the time-up reason and index 1 the killed reason.
        Controller.Reasons = new[]
        {
            new GameOverReason { Icon = new Sprite("Timer Icon"), Reason = "Time is up" },
            new GameOverReason { Icon = new Sprite("Skull Icon"), Reason = "You were killed" },
        };

        // The sound controller sets Instance in its Awake and survives scene loads, so it is built
        // only on the first gameplay load; later loads keep it, and Music keeps the source from
        // that first load.
        if (GDK_SFXController.Instance == null)
        {
            GDK_SFXController sounds = new GameObject("SFX Controller").AddComponent<GDK_SFXController>();
            Music = sounds.gameObject.AddComponent<AudioSource>();
            Music.clip = new AudioClip("Music");
            Set(sounds, "MusicSource", Music);
            Set(sounds, "SoundSource", sounds.gameObject.AddComponent<AudioSource>());
            // One clip for each SoundType name, in enum order, so PlaySingleSFX's
            // Sounds[(int)type] finds a clip for every type; each clip is named after its type.
            Set(sounds, "Sounds", Enum.GetNames(typeof(SoundType)).Select(n => new AudioClip(n)).ToArray());
        }
    }

    /// <summary>
    /// Level 1 to 10, then the free for all, team deathmatch and survival maps
    /// </summary>
    private static LevelData Level(int number)
    {
        // Numbers 1 to 10 give "Level n"; 11 gives "Free For All Map", 12 "Team Deathmatch Map"
        // and 13 "Survival Map"; 14 or above would index past ModeMaps.
        string name = number <= 10 ? "Level " + number : ModeMaps[number - 11];
        GameObject level = new GameObject(name);
        GameObject spawns = new GameObject(name + " Spawns");
        // Primary index (number - 1) % 3 and secondary number % 3 cycle through the players, so
        // level 1 gets 0 and 1 and level 3 gets 2 and 0. Objectives: 10 on map 11, 1 on map 13,
        // otherwise 3. Time is 1 + number % 3 minutes plus 30 seconds, so level 1 has 2:30 and
        // level 3 has 1:30. Coins pay 50 at 0–49 percent of time left and 100 at 50–100; the gem
        // ranges overlap from 90 to 100.
        LevelData data = new LevelData
        {
            LevelObject = level,
            PrimaryPlayer = new PlayerSpawn { PlayerIndex = (number - 1) % 3, SpawnPoint = SpawnPoint(spawns, number, 0) },
            EnableSecondaryPlayers = true,
            SecondaryPlayers = new[] { new PlayerSpawn { PlayerIndex = number % 3, SpawnPoint = SpawnPoint(spawns, number, 1) } },
            Objectives = Enumerable.Range(1, number == 11 ? 10 : number == 13 ? 1 : 3).Select(k => Objective(level, k)).ToArray(),
            Items = new[] { new ItemSpawn { Item = Child<Transform>(name + " Item", level).gameObject, SpawnPoint = SpawnPoint(spawns, number, 2) } },
            EnableRewards = true,
            LevelRewards = new[]
            {
                new LevelReward { RewardType = RewardType.Coins, RewardConditions = new[] { Condition(0, 49, 50), Condition(50, 100, 100) } },
                new LevelReward { RewardType = RewardType.Gems, RewardConditions = new[] { Condition(75, 100, 5), Condition(90, 100, 10) } },
            },
            Minutes = 1 + number % 3,
            Seconds = 30,
            EnableTimer = true,
            LevelBrief = "Reach the three markers of " + name + " before the time runs out.",
        };
        // The number == 11 test sits in the loop condition, so only the free-for-all map gets
        // enemies (three); for any other number the loop ends at once.
        for (int i = 1; number == 11 && i <= 3; i++)
        {
            Child<AI>("Enemy " + i, level);
        }
        // Only the survival map carries a wave manager.
        if (number == 13)
        {
            level.AddComponent<WaveManagerP>();
        }
        return data;
    }

    private static LevelObjective Objective(GameObject level, int number)
    {
        LevelObjective objective = new LevelObjective
        {
            ObjectiveMarker = Child<Transform>(level.name + " Marker " + number, level).gameObject,
            Instruction = "Reach marker " + number,
            OnObjectiveComplete = new UnityEvent(),
        };
        // The lambda captures level and number, so each objective's log names its own level and
        // marker.
        objective.OnObjectiveComplete.AddListener(() => Debug.Log(level.name + ": objective " + number + " complete"));
        return objective;
    }

    private static RewardCondition Condition(float minTimeLeft, float maxTimeLeft, int amount)
    {
        // x is the lowest and y the highest percent of time left.
        return new RewardCondition { MinMaxTime = new Vector2(minTimeLeft, maxTimeLeft), RewardAmount = amount };
    }

    private static Transform SpawnPoint(GameObject spawns, int level, int index)
    {
        Transform point = Child<Transform>(spawns.name + " " + index, spawns);
        // x = level * 10 and z = index * 5, so level 3 spawn 2 sits at (30, 0, 10); all spawns of
        // one level share x.
        point.position = new Vector3(level * 10, 0, index * 5);
        return point;
    }

    private static GameObject Panel(string name)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    private static T Child<T>(string name, GameObject parent) where T : Component, new()
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        // GetComponent comes first because every GameObject already has a Transform; this lets
        // Child<Transform> return that Transform instead of adding a second one.
        return child.GetComponent<T>() ?? child.AddComponent<T>();
    }

    public static void Set(object target, string field, object value)
    {
        // Searches instance fields of any visibility on the target's runtime type. An unknown name
        // makes GetField return null, so SetValue then throws a NullReferenceException. A value of
        // the wrong type makes SetValue throw an ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
