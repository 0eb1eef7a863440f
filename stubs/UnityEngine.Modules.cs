// Stand-in for the engine's modules the scripts use: UI (Button, Text, Image and the click event),
// scene loading and the splash screen.
using Stubs;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction mListeners;

        public void AddListener(UnityAction call) => mListeners += call;

        public void Invoke() => mListeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : Component
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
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
        // Takes effect at the end of the frame, as Unity's does.
        public static void LoadScene(string sceneName) => FrameLoop.LoadAtEndOfFrame(sceneName);

        public static Scene GetActiveScene() => new Scene { name = FrameLoop.SceneName };
    }
}

namespace UnityEngine.Rendering
{
    public static class SplashScreen
    {
        // The splash screen shows for the first second after launch.
        public static bool isFinished => Time.time >= 1;
    }
}
