namespace BrireLio.GameDevKit.GameController
{
    /// <summary>
    /// The game's settings
    /// </summary>
    public static class GDKSettings
    {
        #region Settings
        private const int PlayableLevels = 10;
        private const float FadeDuration = 0.5f;

        // For each scene, in the order of Scenes: its ad sequence id, and whether it shows ads
        private static readonly int[] SceneSequenceIDs = { 0, 1, 2, 3, 4, 5 };
        private static readonly bool[] SceneAdStatus = { false, false, false, false, false, true };
        #endregion

        public static int GetPlayableLevels()
        {
            return PlayableLevels;
        }

        public static float GetFadeDuration()
        {
            return FadeDuration;
        }

        public static int GetCurrentSceneSequenceID(Scenes scene)
        {
            return SceneSequenceIDs[(int)scene];
        }

        public static bool GetCurrentSceneAdStatus(Scenes scene)
        {
            return SceneAdStatus[(int)scene];
        }
    }
}
