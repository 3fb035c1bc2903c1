// Stand-in for the Unity engine: UI components, scene management and the audio namespace.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.scenes[Engine.active].name, Engine.active);

        public static void LoadScene(string sceneName)
        {
            // A name with no match sets pending to -1 without any error, whereas Unity logs an
            // error for a scene missing from the build.
            Engine.pending = Engine.scenes.FindIndex(s => s.name == sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pending = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}
