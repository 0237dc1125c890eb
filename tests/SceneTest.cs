using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using BrireLio.GameDevKit.GameController;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new session: the kept objects of the last one are destroyed, its progress is saved
/// to a folder of its own, and what the scene prints is read back
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly string DataPath = Path.Combine(Path.GetTempPath(), "gdk-test-" + Guid.NewGuid().ToString("N"));
    private readonly StringWriter Output = new StringWriter();

    protected SceneTest()
    {
        foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            UnityEngine.Object.Destroy(behaviour.gameObject);
        }
        Environment.SetEnvironmentVariable("GDK_PERSISTENT_DATA_PATH", DataPath);
        GamePlayScene.Register();
        Console.SetOut(Output);
    }

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line);
    }

    protected string Printed { get { return Output.ToString(); } }

    /// <summary>
    /// Sets a field as the inspector does
    /// </summary>
    protected static void Inspect(string field, object value)
    {
        GamePlayScene.Set(GamePlayScene.Controller, field, value);
    }

    protected static GamePlayUI UI { get { return GamePlayScene.Interface; } }

    protected static LevelData Level(int number) { return GamePlayScene.Levels[number - 1]; }

    protected static PlayerAttributes Player(int number) { return GamePlayScene.Players[number - 1]; }
}
