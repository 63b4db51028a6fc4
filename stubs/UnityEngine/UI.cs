// Stand-in for UnityEngine.UI (Text, Image, Button, Toggle), UnityEngine.EventSystems
// (EventSystem), UnityEngine.SceneManagement (Scene, SceneManager) and the post-processing
// behaviour. Nothing is drawn: a start or a test reads the values.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);

        /// <summary>The alpha the graphic is fading to; nothing is drawn, so it is only kept.</summary>
        public float crossFadeAlpha = 1;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => crossFadeAlpha = alpha;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Button : MonoBehaviour { }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    /// <summary>Loads switch at the start of the next frame (see Host).</summary>
    public class SceneManager
    {
        public static Scene GetActiveScene() => Host.activeScene;
        public static void LoadSceneAsync(string sceneName) => Host.RequestScene(sceneName);
        public static void LoadSceneAsync(int sceneBuildIndex) => Host.RequestScene(sceneBuildIndex);
    }
}

namespace UnityEngine.PostProcessing
{
    /// <summary>The camera's post-processing effect: only its enabled state.</summary>
    public class PostProcessingBehaviour : MonoBehaviour { }
}
