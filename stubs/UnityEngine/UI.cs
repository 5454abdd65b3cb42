// Stands in for the Unity engine: the UI, event system and scene management parts that the
// scripts use. Nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public enum ScreenMatchMode
        {
            MatchWidthOrHeight,
            Expand
        }

        public ScreenMatchMode screenMatchMode;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public GameObject firstSelectedGameObject;

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            this.currentSelectedGameObject = selected;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name);

    public static class SceneManager
    {
        private static Scene activeScene = new Scene(string.Empty);

        private static string pendingScene;

        /* Lets the host's side put the loaded scene's objects in; scenes are not written. */
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        /* Takes effect at the end of the running frame, or at once when no frame runs. */
        public static void LoadScene(string sceneName)
        {
            pendingScene = sceneName;
            if (!Engine.inFrame)
            {
                loadPendingScene();
            }
        }

        internal static void loadPendingScene()
        {
            if (pendingScene == null)
            {
                return;
            }
            activeScene = new Scene(pendingScene);
            pendingScene = null;
            foreach (GameObject gameObject in GameObject.scene.ToArray())
            {
                if (gameObject.transform.parent == null && !gameObject.keptOnLoad)
                {
                    Object.Destroy(gameObject);
                }
            }
            sceneLoaded?.Invoke(activeScene);
        }
    }
}
