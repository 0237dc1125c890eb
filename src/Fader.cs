using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BrireLio.GameDevKit.GameController
{
    /// <summary>
    /// Fades a full-screen canvas group and loads scenes behind it; the chained steps run one after the other in game time
    /// </summary>
    public class Fader : MonoBehaviour
    {
        #region Declarations
        private static Fader instance;
        private CanvasGroup Screen;
        private readonly Queue<IEnumerator> Steps = new Queue<IEnumerator>();
        private bool Running;
        #endregion

        #region Unity API
        /// <summary>
        /// Made on first use and kept across scene loads
        /// </summary>
        public static Fader Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("Fader").AddComponent<Fader>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }

        private void Awake()
        {
            Screen = gameObject.AddComponent<CanvasGroup>();
            Screen.alpha = 0f;
        }
        #endregion

        #region Steps
        /// <summary>
        /// Covers the screen: alpha from 0 to 1 over duration
        /// </summary>
        public Fader FadeIn(float duration)
        {
            return AddStep(Fade(0f, 1f, duration));
        }

        /// <summary>
        /// Uncovers the screen: alpha from 1 to 0 over duration
        /// </summary>
        public Fader FadeOut(float duration)
        {
            return AddStep(Fade(1f, 0f, duration));
        }

        public Fader LoadLevel(string sceneName)
        {
            return AddStep(Load(sceneName));
        }

        private Fader AddStep(IEnumerator step)
        {
            Steps.Enqueue(step);
            if (!Running)
            {
                StartCoroutine(RunSteps());
            }
            return this;
        }

        private IEnumerator RunSteps()
        {
            Running = true;
            while (Steps.Count > 0)
            {
                IEnumerator step = Steps.Dequeue();
                while (step.MoveNext())
                {
                    yield return step.Current;
                }
            }
            Running = false;
        }

        private IEnumerator Fade(float from, float to, float duration)
        {
            for (float elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
            {
                Screen.alpha = from + (to - from) * elapsed / duration;
                yield return null;
            }
            Screen.alpha = to;
        }

        private IEnumerator Load(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
            yield break;
        }
        #endregion
    }
}
