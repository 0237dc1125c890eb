// Stand-in for the Unity engine's UI, Events, EventSystems and SceneManagement modules and the editor's
// EditorGUILayout: a plain replacement, not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        private static Scene activeScene;

        /// <summary>
        /// Tells the host's part that a scene was loaded, so that it can fill it
        /// </summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return activeScene; }

        /// <summary>
        /// Destroys the objects of the loaded scene, but those kept with DontDestroyOnLoad, and makes the named scene the active one
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            GameObject.All.RemoveAll(gameObject =>
            {
                if (!gameObject.IsKept) Object.Destroy(gameObject);
                return gameObject.IsDestroyed;
            });
            activeScene = new Scene { name = sceneName };
            if (sceneLoaded != null) sceneLoaded(activeScene, LoadSceneMode.Single);
        }
    }
}

namespace UnityEditor
{
    public static class EditorGUILayout
    {
        /// <summary>
        /// Draws nothing: gives back the value held within its bounds
        /// </summary>
        public static int IntSlider(UnityEngine.GUIContent label, int value, int leftValue, int rightValue)
        {
            return Math.Clamp(value, leftValue, rightValue);
        }
    }
}
