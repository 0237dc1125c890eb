// The example: plays the engine's part for the gameplay scene. It starts a level as the menus leave it,
// then reads commands, one a line: "wait SECONDS" runs the engine loop; any other line is a method name
// and its arguments, called on the scene's GDK_GameController or else on GameManager.Instance.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using BrireLio.GameDevKit.GameController;

public static class Program
{
    public static void Main(string[] args)
    {
        int level;
        if (args.Length < 1 || !int.TryParse(args[0], out level))
        {
            Console.WriteLine("usage: dotnet run --project example -- LEVEL [career|ffa|tdm|survival]");
            return;
        }
        StartGame(level, args.Length > 1 ? args[1] : "career");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Run(line);
            }
        }
    }

    /// <summary>
    /// Leaves the level and mode in GameManager as the level selection does, then loads the gameplay scene and shows its first frame
    /// </summary>
    public static void StartGame(int level, string mode)
    {
        GamePlayScene.Register();
        SceneManager.LoadScene(Scenes.LevelSelection.ToString());
        GameManager.Instance.CurrentLevel = level;
        GameManager.Instance.freeForAll = mode == "ffa";
        GameManager.Instance.tdm = mode == "tdm";
        GameManager.Instance.survivalMode = mode == "survival";
        SceneManager.LoadScene(Scenes.GamePlay.ToString());
        EngineLoop.Run(EngineLoop.FrameLength);
        PrintScreen();
    }

    /// <summary>
    /// Runs one command, then prints the screen
    /// </summary>
    public static void Run(string line)
    {
        Console.WriteLine("> " + line);
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "wait")
        {
            EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
        }
        else
        {
            Call(words);
        }
        PrintScreen();
    }

    /// <summary>
    /// Calls the method by name, as a button, the inspector or a trigger does
    /// </summary>
    private static void Call(string[] words)
    {
        object target = UnityEngine.Object.FindObjectOfType<GDK_GameController>();
        MethodInfo method = target == null ? null : target.GetType().GetMethod(words[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null)
        {
            target = GameManager.Instance;
            method = typeof(GameManager).GetMethod(words[0], BindingFlags.Instance | BindingFlags.Public);
        }
        if (method == null)
        {
            Console.WriteLine("No method " + words[0] + ": skipped");
            return;
        }
        try
        {
            object[] arguments = method.GetParameters().Select((p, i) => i + 1 < words.Length
                ? Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
            method.Invoke(target, arguments);
        }
        catch (Exception e)
        {
            Debug.LogError((e.InnerException ?? e).Message);
        }
    }

    private static void PrintScreen()
    {
        GameManager manager = GameManager.Instance;
        Console.WriteLine("  scene " + SceneManager.GetActiveScene().name + " | time scale " + Time.timeScale + " | state " + manager.CurrentGameState
            + " | objectives left " + manager.Objectives + " | CurrentLevel " + manager.CurrentLevel + " | next " + manager.NextSceneToLoad + " | unlocked " + SaveData.Instance.Level);
        if (GamePlayScene.Controller == null)
        {
            return;
        }
        GamePlayUI ui = GamePlayScene.Interface;
        Console.WriteLine("  level " + Shown(GamePlayScene.Levels.Select(l => l.LevelObject)) + " | player " + Shown(GamePlayScene.Players.Select(p => p.PlayerObject))
            + " | controls " + Shown(GamePlayScene.Players.Where(p => p.PlayerControls.alpha == 1f).Select(p => p.PlayerControls.gameObject))
            + " | control " + (GamePlayScene.PauseScript.HasControl ? "on" : "off"));
        Console.WriteLine("  panels " + Shown(new[] { ui.PauseScreen, ui.LevelBrief, ui.LevelFailed, ui.LevelComplete, ui.GameComplete, ui.RewardsPanel, ui.GameTimer, ui.ReasonPanel, ui.SettingsScreen }));
        Console.WriteLine("  timer " + ui.TimerText.text + (ui.TimerText.color.Equals(Color.red) ? " (red)" : "")
            + " | allies " + GamePlayScene.AlliesKillTxt.text + " | enemy " + GamePlayScene.EnemyKillTxt.text
            + " | boxes " + Shown(new[] { GamePlayScene.AlliesKillTxt.transform.parent.gameObject, GamePlayScene.EnemyKillTxt.transform.parent.gameObject, GamePlayScene.ScoreBox }));
        Console.WriteLine("  brief \"" + ui.BriefingText.text + "\" | reason \"" + ui.ReasonText.text + "\" | rewards " + string.Join(" ", ui.RewardsText.Select(t => t.text ?? "-")));
    }

    private static string Shown(IEnumerable<GameObject> objects)
    {
        string names = string.Join(", ", objects.Where(o => o.activeInHierarchy).Select(o => o.name));
        return names.Length > 0 ? names : "none";
    }
}
