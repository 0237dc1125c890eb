using System;

namespace BrireLio.GameDevKit.GameController
{
    /// <summary>
    /// The player's progress
    /// </summary>
    [Serializable]
    public class SaveData
    {
        public static SaveData Instance = new SaveData();

        // The furthest level unlocked
        public int Level = 1;
    }
}
