using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BrireLio.GameDevKit.GameController
{
    /// <summary>
    /// Holds what the scenes hand on to each other; one for the whole session, kept across scene loads
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        #region Declarations
        private static GameManager instance;

        [Tooltip("The scene that was active when the session began")]
        public Scenes SessionStartScene;

        #region Game Modes
        public bool tdm;
        public bool freeForAll;
        public bool survivalMode;
        #endregion

        public int CurrentLevel = 1;
        public int CurrentPlayer = 1;
        public Scenes NextSceneToLoad;
        public GameState CurrentGameState;
        [Tooltip("Objectives left in the current level")]
        public int Objectives;

        private GDK_GameController GameController;
        #endregion

        #region Unity API
        /// <summary>
        /// Made on first use and kept across scene loads
        /// </summary>
        public static GameManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("GameManager").AddComponent<GameManager>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }

        private void Awake()
        {
            SessionStartScene = (Scenes)Enum.Parse(typeof(Scenes), SceneManager.GetActiveScene().name);
        }
        #endregion

        #region Function Calls
        /// <summary>
        /// Loads the saved progress
        /// </summary>
        public void InitializeGame()
        {
            GDK_SaveLoad.LoadProgress();
        }

        /// <summary>
        /// Finds the scene's game controller, to which objectives and failures are reported
        /// </summary>
        public void InitializeGC()
        {
            GameController = FindObjectOfType<GDK_GameController>();
        }

        /// <summary>
        /// Called by the level's triggers: one objective fewer, while any is left and the level is not lost
        /// </summary>
        public void ObjectiveComplete()
        {
            if (Objectives > 0 && !CurrentGameState.Equals(GameState.GameLoose))
            {
                Objectives--;
                GameController.CheckLevelStatus(0);
            }
        }

        /// <summary>
        /// Called by the level's triggers and the timer: the level is lost for the reason at reasonIndex
        /// </summary>
        public void GameLoose(int reasonIndex)
        {
            CurrentGameState = GameState.GameLoose;
            GameController.CheckLevelStatus(reasonIndex);
        }

        public bool IsSFXControllerAvailable()
        {
            return GDK_SFXController.Instance != null;
        }
        #endregion
    }
}
