/*
 * Checks the rules the jobs rest on: where the level and player numbers come from, reward
 * thresholds by time left, which completion unlocks a level, the last-level case, repeated load
 * buttons, and kill handling in the free-for-all and survival modes. Most tests start through
 * Program.StartGame and Run. Some load scenes with SceneManager directly or set controller fields
 * with Inspect, to reach branches the usual start does not.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using BrireLio.GameDevKit.GameController;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void WhereTheLevelAndPlayerComeFrom()
    {
        SceneManager.LoadScene(Scenes.PlayerSelection.ToString());
        GameManager.Instance.CurrentLevel = 2;
        GameManager.Instance.CurrentPlayer = 3;
        SceneManager.LoadScene(Scenes.GamePlay.ToString());
        // A run of one frame length is a single frame, and pending Start methods are called before
        // it, so the controller reads GameManager's level 2 and player 3.
        EngineLoop.Run(EngineLoop.FrameLength);
        Assert.True(Level(2).LevelObject.activeSelf && Player(3).PlayerObject.activeSelf && !Player(2).PlayerObject.activeSelf);

        // With the kept manager destroyed, the next load has to fall back on the inspector fields.
        // Inspect must come before Run, since Start only runs there; tdm then wins over StartLevel
        // 4 and picks map 12.
        UnityEngine.Object.Destroy(GameManager.Instance.gameObject);
        SceneManager.LoadScene(Scenes.GamePlay.ToString());
        Inspect("StartLevel", 4);
        Inspect("DebugStartPlayer", true);
        Inspect("StartPlayer", 3);
        Inspect("tdm", true);
        EngineLoop.Run(EngineLoop.FrameLength);
        Assert.Equal(Scenes.GamePlay, GameManager.Instance.SessionStartScene);
        Assert.True(GameManager.Instance.tdm && Level(12).LevelObject.activeSelf && Player(3).PlayerObject.activeSelf);
        Assert.True(Level(4).LevelObject != null && Level(5).LevelObject == null);
    }

    [Theory]
    [InlineData(150, "100", "10")]
    [InlineData(75, "100", "0")]
    [InlineData(74, "50", "0")]
    public void RewardConditions(int timeLeft, string coins, string gems)
    {
        Program.StartGame(1, "career");
        Run("HideLevelBrief");
        Inspect("LevelTime", timeLeft);
        Run("ObjectiveComplete", "ObjectiveComplete", "ObjectiveComplete");

        Assert.Equal(new[] { coins, gems }, UI.RewardsText.Select(t => t.text));
    }

    [Fact]
    public void OnlyTheFurthestLevelUnlocksTheNext()
    {
        Program.StartGame(1, "career");
        SaveData.Instance.Level = 3;
        GDK_SaveLoad.SaveProgress();
        Program.StartGame(1, "career");
        // The saved level is 3, so completing level 1 leaves it at 3, while completing level 3
        // raises it to 4.
        Run("ObjectiveComplete", "ObjectiveComplete", "ObjectiveComplete", "wait 1");
        Assert.Equal(3, SaveData.Instance.Level);

        Program.StartGame(3, "career");
        Run("ObjectiveComplete", "ObjectiveComplete", "ObjectiveComplete", "wait 1");
        Assert.Equal(4, SaveData.Instance.Level);
    }

    [Fact]
    public void GameCompleteAfterTheLastPlayableLevel()
    {
        Program.StartGame(10, "career");
        Run("ObjectiveComplete", "ObjectiveComplete", "ObjectiveComplete", "wait 1");
        Assert.True(UI.GameComplete.activeSelf && !UI.LevelComplete.activeSelf);

        // After the last playable level, the next-level load returns to level selection and leaves
        // CurrentLevel at 10.
        Run("LoadNextLevel", "wait 1");
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
        Assert.Equal(10, GameManager.Instance.CurrentLevel);
    }

    [Fact]
    public void LoadingScreenAndLoadButtonsActingOnce()
    {
        Program.StartGame(1, "career");
        Inspect("EnableLoadingScreen", true);
        // Only the first of the three loads is expected to act. It goes through the loading screen
        // with GamePlay queued next and level 2 set.
        Run("LoadNextLevel", "LoadNextLevel", "LoadPreviousLevel", "wait 1");

        Assert.Equal("LoadingScreen", SceneManager.GetActiveScene().name);
        Assert.Equal(Scenes.GamePlay, GameManager.Instance.NextSceneToLoad);
        Assert.Equal(2, GameManager.Instance.CurrentLevel);
    }

    [Fact]
    public void FreeForAllKills()
    {
        Program.StartGame(1, "ffa");
        Run("HideLevelBrief", "PlayerDead BadGuy1", "PlayerDead BadGuy2", "PlayerDead BadGuy3", "PlayerDead BadGuy4");
        // The three AI are found before the fifth kill, so the same array shows all of them
        // switching to hunting after it.
        AI[] enemies = UnityEngine.Object.FindObjectsOfType<AI>();
        Assert.True(enemies.Length == 3 && enemies.All(e => !e.huntPlayer));

        Run("PlayerDead BadGuy5");
        Assert.True(enemies.All(e => e.huntPlayer));
        Run("PlayerDead Friend1");
        Assert.Equal("10", GamePlayScene.EnemyKillTxt.text);
        Assert.Equal(4, GameManager.Instance.Objectives);
    }

    [Fact]
    public void SurvivalKills()
    {
        Program.StartGame(1, "survival");
        Run("HideLevelBrief", "PlayerDead BadGuy1");

        // In survival mode a kill adds 1 rather than 10, and the wave count drops to 2 enemies
        // left.
        Assert.Equal("1", GamePlayScene.AlliesKillTxt.text);
        Assert.Equal(2, UnityEngine.Object.FindObjectOfType<WaveManagerP>().EnemiesLeft);
        Assert.Equal(1, GameManager.Instance.Objectives);
    }
}
