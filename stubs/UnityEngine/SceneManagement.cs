// A plain stand-in for Unity's engine: scenes by build index, loaded at the end of the frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active;
        internal static int? pending;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => active;

        /// <summary>At the end of this frame the scene of that build index replaces the current one.</summary>
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void Changed(Scene old, Scene next) => activeSceneChanged?.Invoke(old, next);
    }
}
