using System.IO;
using UnityEngine;
using BrireLio.GameDevKit.GameController;

/// <summary>
/// Saves the player's progress to a file under Application.persistentDataPath and loads it back
/// </summary>
public static class GDK_SaveLoad
{
    private static string SaveFile
    {
        get { return Path.Combine(Application.persistentDataPath, "progress.txt"); }
    }

    public static void SaveProgress()
    {
        File.WriteAllText(SaveFile, SaveData.Instance.Level.ToString());
    }

    /// <summary>
    /// Loads the saved progress; before anything is saved, only the first level is unlocked
    /// </summary>
    public static void LoadProgress()
    {
        SaveData.Instance = new SaveData();
        if (File.Exists(SaveFile))
        {
            SaveData.Instance.Level = int.Parse(File.ReadAllText(SaveFile));
        }
    }
}
