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
        // Only the gameplay scene shows ads
        private const Scenes AdScene = Scenes.GamePlay;
        #endregion

        public static int GetPlayableLevels()
        {
            return PlayableLevels;
        }

        public static float GetFadeDuration()
        {
            return FadeDuration;
        }

        /// <summary>
        /// The scene's ad sequence id: its place in Scenes
        /// </summary>
        public static int GetCurrentSceneSequenceID(Scenes scene)
        {
            return (int)scene;
        }

        public static bool GetCurrentSceneAdStatus(Scenes scene)
        {
            return scene == AdScene;
        }
    }
}
