// Stands in for the Unity engine's UI, scene loading and TextMesh Pro text: parts that keep the
// values the scripts set, with nothing drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Component
    {
        public float maxValue = 1;
        float current;
        // Kept between 0 and maxValue, as the engine's slider keeps it.
        public float value { get => current; set => current = Mathf.Clamp(value, 0, maxValue); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.LoadScene(sceneBuildIndex);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
