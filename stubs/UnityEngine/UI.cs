// A plain stand-in of the Unity engine, written from the calls of this project's scripts: the UI
// texts and images of the HUD, scene loading, and the serialization namespace.
using System.Collections;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;

        /// <summary>
        /// The alpha that CrossFadeAlpha moves, as the canvas renderer holds it.
        /// </summary>
        public float alpha = 1f;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) =>
            Engine.StartCoroutine(this, Fade(alpha, duration, ignoreTimeScale));

        private IEnumerator Fade(float target, float duration, bool ignoreTimeScale)
        {
            float start = alpha;
            for (float t = 0; t < duration; t += ignoreTimeScale ? (float)Time.step : Time.deltaTime)
            {
                alpha = start + (target - start) * t / duration;
                yield return null;
            }
            alpha = target;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// Scenes are not written: loading one, at the end of the frame, leaves an empty scene of that name.
    /// </summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };

        public static void LoadScene(string sceneName) => Engine.LoadAtEndOfFrame(sceneName, null);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            Engine.LoadAtEndOfFrame(sceneName, operation);
            return operation;
        }
    }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
