/*
 * Drives the level controller as the game does, through Program.StartGame and command lines passed
 * to Run, then checks scene objects, UI text, time scale, game state and printed log lines.
 * SceneTest clears the kept objects and redirects the console before each test, so Printed holds
 * only this test's lines. Commands run in the order given, and the "wait" lines let timed effects
 * such as the timer, fades and delayed panels play out before the checks. Level and Player look
 * levels and players up by 1-based number.
 */
using System.Linq;
using System.Reflection;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using BrireLio.GameDevKit.GameController;
using Xunit;

/// <summary>
/// One test for each job of the level controller, started as the game starts it
/// </summary>
public class JobTests : SceneTest
{
    [Fact]
    public void StartCareerLevel()
    {
        // Right after the start, the level brief is showing and the game is paused, with
        // Time.timeScale at 0.00001 rather than 0.
        Program.StartGame(2, "career");

        Assert.True(Level(2).LevelObject.activeSelf);
        // The other levels are expected to be destroyed, not just hidden, because the stub's ==
        // makes only a destroyed object equal to null.
        Assert.True(Level(1).LevelObject == null && Level(3).LevelObject == null);
        Assert.True(Level(2).PrimaryPlayer.SpawnPoint == null && Level(10).PrimaryPlayer.SpawnPoint == null);
        Assert.True(Player(2).PlayerObject.activeSelf && Player(2).PlayerControls.alpha == 1f);
        Assert.False(Player(3).PlayerObject.activeSelf || Player(3).PlayerControls.interactable);
        Assert.Equal(new Vector3(20, 0, 0), Player(2).PlayerObject.transform.position);
        Assert.Equal(new Vector3(20, 0, 5), Player(3).PlayerObject.transform.position);
        Assert.Equal(new Vector3(20, 0, 10), Level(2).Items[0].Item.transform.position);
        Assert.Equal(new[] { true, false, false }, Level(2).Objectives.Select(o => o.ObjectiveMarker.activeSelf));
        Assert.Equal("03:30", UI.TimerText.text);
        Assert.Equal(Level(2).LevelBrief, UI.BriefingText.text);
        Assert.True(UI.LevelBrief.activeSelf && !GamePlayScene.ScoreBox.activeSelf);
        Assert.Equal(0.00001f, Time.timeScale);
        Assert.Equal(GameState.GamePaused, GameManager.Instance.CurrentGameState);
        Assert.Equal("0", GamePlayScene.AlliesKillTxt.text);
        Assert.Equal("0", GamePlayScene.EnemyKillTxt.text);
        // In career mode, the allies' score box shows the arcade score sprite and the enemy box
        // stays hidden.
        Assert.Equal("Arcade Score", GamePlayScene.AlliesKillTxt.transform.parent.GetComponent<Image>().sprite.name);
        Assert.False(GamePlayScene.EnemyKillTxt.transform.parent.gameObject.activeSelf);
        Assert.Contains("Ads: scene GamePlay loaded, level 2", Printed);
    }

    [Theory]
    [InlineData("ffa", 11, "This is Free for All", 10)]
    [InlineData("tdm", 12, "Team up", 3)]
    [InlineData("survival", 13, "Survive the enemy waves", 1)]
    public void StartGameMode(string mode, int map, string brief, int objectives)
    {
        // Each mode ignores the chosen level 4 and switches to its own map: 11, 12 or 13. Level 4
        // stays in the scene but inactive, and the objective count comes from the mode.
        Program.StartGame(4, mode);

        Assert.True(Level(map).LevelObject.activeSelf);
        Assert.False(Level(4).LevelObject.activeSelf);
        Assert.StartsWith(brief, UI.BriefingText.text);
        Assert.Equal(objectives, GameManager.Instance.Objectives);
    }

    [Fact]
    public void KillScoring()
    {
        Program.StartGame(1, "career");
        // An enemy kill scores 10 for the allies and completes objective 1. A friendly death then
        // scores 10 for the enemies and leaves the count at 2.
        Run("HideLevelBrief", "PlayerDead BadGuy1");
        Assert.Equal("10", GamePlayScene.AlliesKillTxt.text);
        Assert.Equal(2, GameManager.Instance.Objectives);
        Assert.Contains("Level 1: objective 1 complete", Printed);

        Run("PlayerDead Friend1");
        Assert.Equal("10", GamePlayScene.EnemyKillTxt.text);
        Assert.Equal(2, GameManager.Instance.Objectives);
    }

    [Fact]
    public void LevelTimer()
    {
        Program.StartGame(1, "career");
        // With the brief still open, the timer is expected to read 02:30 after 11 seconds, since
        // the start leaves Time.timeScale at 0.00001.
        Run("wait 11");
        Assert.Equal("02:30", UI.TimerText.text);

        Run("HideLevelBrief", "wait 1.5");
        Assert.Equal("02:29", UI.TimerText.text);
        // Once the brief is hidden, 1.5 seconds take one whole second off the timer. Pausing holds
        // it. The expected 02:58 fits IncreaseTime adding 30 seconds: 02:29 + 00:30 = 02:59, less
        // the 1 second waited.
        Run("PauseGame", "wait 3", "ResumeGame", "IncreaseTime", "wait 1");
        Assert.Equal("02:58", UI.TimerText.text);
        Assert.NotEqual(Color.red, UI.TimerText.color);

        // Running the clock out turns it red at 00:00, plays the countdown sound and fails the
        // level with the time-up reason.
        Run("wait 180");
        Assert.Equal("00:00", UI.TimerText.text);
        Assert.Equal(Color.red, UI.TimerText.color);
        Assert.Contains("Audio: plays CountDown", Printed);
        Assert.Equal(GameState.GameLoose, GameManager.Instance.CurrentGameState);
        Assert.True(UI.LevelFailed.activeSelf);
        Assert.Equal("Time is up", UI.ReasonText.text);
    }

    [Fact]
    public void ObjectivesCompleteTheLevel()
    {
        Program.StartGame(1, "career");
        Run("HideLevelBrief", "ObjectiveComplete");
        Assert.Equal(new[] { false, true, false }, Level(1).Objectives.Select(o => o.ObjectiveMarker.activeSelf));

        // The third objective completes the level. After the wait, the panels show 100 coins and
        // 10 gems, the pause script loses control, and the saved progress, once read back, unlocks
        // level 2.
        Run("ObjectiveComplete", "ObjectiveComplete", "wait 1");
        Assert.Contains("Level 1: objective 3 complete", Printed);
        Assert.False(Level(1).Objectives[2].ObjectiveMarker.activeSelf);
        Assert.Equal(new[] { "100", "10" }, UI.RewardsText.Select(t => t.text));
        Assert.True(UI.LevelComplete.activeSelf && UI.RewardsPanel.activeSelf && !UI.GameComplete.activeSelf);
        Assert.Contains("Audio: plays LevelComplete", Printed);
        Assert.Contains("Ads: level 1 completed", Printed);
        Assert.Contains("Ads: advertisement", Printed);
        Assert.False(GamePlayScene.PauseScript.HasControl);
        GDK_SaveLoad.LoadProgress();
        Assert.Equal(2, SaveData.Instance.Level);
    }

    [Fact]
    public void LevelFailure()
    {
        Program.StartGame(1, "career");
        // GameLoose takes a reason index. Index 1 is expected to give the killed reason and the
        // skull icon, stop the music and print the failure lines.
        Run("HideLevelBrief", "GameLoose 1", "wait 1");

        Assert.Equal("You were killed", UI.ReasonText.text);
        Assert.Equal("Skull Icon", UI.ReasonIcon.sprite.name);
        Assert.True(UI.ReasonPanel.activeSelf && UI.LevelFailed.activeSelf);
        Assert.False(GamePlayScene.Music.isPlaying);
        Assert.Contains("Audio: plays LevelFailed", Printed);
        Assert.Contains("Ads: level 1 failed", Printed);

        Program.StartGame(1, "career");
        Run("GameLoose 5");
        Assert.Contains("Error: Game over reason for index 5 does not exist !", Printed);
        Assert.False(UI.ReasonPanel.activeSelf);
    }

    [Fact]
    public void InLevelMenus()
    {
        Program.StartGame(1, "career");
        Run("wait 11", "HideLevelBrief");
        Assert.True(Time.timeScale == 1f && !UI.LevelBrief.activeSelf && GamePlayScene.PauseScript.HasControl);
        Assert.Equal(GameState.GameResumed, GameManager.Instance.CurrentGameState);

        // The pause and settings screens both slow time below 0.001, stop the music and set
        // GamePaused; closing either one restores all three.
        Run("PauseGame");
        Assert.True(UI.PauseScreen.activeSelf && Time.timeScale < 0.001f && !GamePlayScene.Music.isPlaying && !GamePlayScene.PauseScript.HasControl);
        Assert.Equal(GameState.GamePaused, GameManager.Instance.CurrentGameState);
        Assert.Contains("Ads: advertisement 5 in GamePlay", Printed);
        Run("ResumeGame");
        Assert.True(!UI.PauseScreen.activeSelf && Time.timeScale == 1f && GamePlayScene.Music.isPlaying && GamePlayScene.PauseScript.HasControl);
        Assert.Equal(GameState.GameResumed, GameManager.Instance.CurrentGameState);
        Assert.Contains("Ads: banner hidden", Printed);

        Run("OpenSettings");
        Assert.True(UI.SettingsScreen.activeSelf && Time.timeScale < 0.001f && !GamePlayScene.Music.isPlaying);
        Assert.Equal(GameState.GamePaused, GameManager.Instance.CurrentGameState);
        Run("CloseSettings");
        Assert.True(!UI.SettingsScreen.activeSelf && Time.timeScale == 1f && GamePlayScene.Music.isPlaying);
        Assert.Equal(GameState.GameResumed, GameManager.Instance.CurrentGameState);
    }

    [Fact]
    public void SceneNavigation()
    {
        Program.StartGame(1, "career");
        GDK_GameController first = GamePlayScene.Controller;
        // The reload is checked halfway. At 0.3 seconds the fade is partway and the old controller
        // still exists; after 0.6 seconds the old one equals null and a new controller has set up
        // level 1.
        Run("LoadCurrentLevel", "wait 0.3");
        float alpha = Fader.Instance.GetComponent<CanvasGroup>().alpha;
        Assert.True(alpha > 0f && alpha < 1f && first != null);
        Run("wait 0.3");
        Assert.True(first == null && GamePlayScene.Controller != null && Level(1).LevelObject.activeSelf);
        Run("HideLevelBrief", "wait 0.6");
        Assert.Equal(0f, Fader.Instance.GetComponent<CanvasGroup>().alpha);

        Run("LoadNextLevel", "wait 1");
        Assert.Equal(2, GameManager.Instance.CurrentLevel);
        Assert.True(Level(2).LevelObject.activeSelf);

        // From level 2, the previous-level load goes to the level selection scene, not to level 1.
        Run("LoadPreviousLevel", "wait 1");
        Assert.Equal("LevelSelection", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SwitchPlayer()
    {
        Program.StartGame(1, "career");
        // The true argument hides the old player. Without it, as with SwitchPlayer 3, the old
        // player stays active, though only the new player's controls block raycasts.
        Run("SwitchPlayer 2 true");
        Assert.True(Player(2).PlayerObject.activeSelf && Player(2).PlayerControls.alpha == 1f);
        Assert.False(Player(1).PlayerObject.activeSelf || Player(1).PlayerControls.interactable);

        Run("SwitchPlayer 3");
        Assert.True(Player(2).PlayerObject.activeSelf && Player(3).PlayerObject.activeSelf);
        Assert.Equal(new[] { false, false, true }, GamePlayScene.Players.Select(p => p.PlayerControls.blocksRaycasts));

        Run("SwitchPlayer 4");
        Assert.Contains("Error: Player at index-> 4 does not exist !", Printed);
    }

    [Fact]
    public void InspectorDebugFields()
    {
        Program.StartGame(1, "career");
        // The drawers hold values within range: for StartLevel, 20 gives 13 and 0 gives 1; for
        // StartPlayer, 5 gives 3 and 2 stays 2.
        Assert.Equal(new[] { 13, 1 }, new[] { 20, 0 }.Select(v => Draw("StartLevel", v)));
        Assert.Equal(new[] { 3, 2 }, new[] { 5, 2 }.Select(v => Draw("StartPlayer", v)));
        Assert.Equal("Level 1", Label("Levels", Level(1)));
        Assert.Equal("Player 2", Label("Players", Player(2)));
    }

    private static int Draw(string field, int value)
    {
        // Reads the method named in the field's CustomValueDrawer attribute and calls it on the
        // live controller with the value and a label. The int it returns is what Odin would store
        // back into the field.
        FieldInfo info = typeof(GDK_GameController).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
        string drawer = info.GetCustomAttribute<CustomValueDrawerAttribute>().MethodName;
        MethodInfo method = typeof(GDK_GameController).GetMethod(drawer, BindingFlags.Instance | BindingFlags.NonPublic);
        return (int)method.Invoke(GamePlayScene.Controller, new object[] { value, new GUIContent(field) });
    }

    private static string Label(string list, object element)
    {
        // Invokes the public parameterless method that the list's ListDrawerSettings names as the
        // element label, on the element itself.
        FieldInfo info = typeof(GDK_GameController).GetField(list, BindingFlags.Instance | BindingFlags.NonPublic);
        string member = info.GetCustomAttribute<ListDrawerSettingsAttribute>().ListElementLabelName;
        return (string)element.GetType().GetMethod(member).Invoke(element, null);
    }
}
