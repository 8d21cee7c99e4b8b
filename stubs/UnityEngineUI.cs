// Stand-in for the Unity engine's UI (UnityEngine.UI) and scene manager (UnityEngine.SceneManagement).
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static string active = "GameScene";
        /// <summary>Stand-in: records the scene; what the next scene holds is the host's part.</summary>
        public static void LoadScene(string sceneName) { active = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = active }; }
        static SceneManager() { Engine.Cleared += () => active = "GameScene"; }
    }
}
