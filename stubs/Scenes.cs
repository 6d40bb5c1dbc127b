// Stand-in for the Unity engine's Text and scene manager; the host registers the scenes.
using System;

namespace UnityEngine.UI
{
    // The renderer is not rebuilt: the host shows the text as it is, rich-text tags included.
    public class Text
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public readonly record struct Scene(int buildIndex);

    public static class SceneManager
    {
        // Registered by the host: each build index builds that scene's behaviours.
        public static Func<MonoBehaviour[]>[] Scenes;
        public static MonoBehaviour[] Behaviours;
        static int active;

        public static Scene GetActiveScene() => new Scene(active);

        public static void LoadScene(int sceneBuildIndex)
        {
            Behaviours = Scenes[sceneBuildIndex]();
            active = sceneBuildIndex;
        }
    }
}
