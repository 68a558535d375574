// Stand-in for Unity: scene management over the build list of scenes that the host registers with Engine.AddScene.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Scene management runs against the host's loaded list and build list, and loads and unloads
    /// are queued on Engine.sceneQueue as closures. AsyncOperation has no members here, unlike
    /// Unity's, which reports progress and completion.
    /// </summary>
    public class AsyncOperation { }
}

namespace UnityEngine.SceneManagement
{
    internal class SceneData
    {
        public string name;
        public int buildIndex = -1;
        public bool live;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData data;
        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => data?.GetHashCode() ?? 0;
    }

    /// <summary>Loads and unloads take effect at the end of the frame.</summary>
    public static class SceneManager
    {
        public static int sceneCount => Engine.loaded.Count;
        public static Scene GetSceneAt(int index) => new Scene { data = Engine.loaded[index] };
        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene { data = Engine.loaded.FirstOrDefault(s => s.buildIndex == buildIndex) };
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(SceneUtility.GetBuildIndexByScenePath(sceneName), mode);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Engine.sceneQueue.Add(() => Engine.Load(sceneBuildIndex, mode));

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            Engine.sceneQueue.Add(() =>
            {
                SceneData scene = Engine.loaded.FirstOrDefault(s => s.buildIndex == sceneBuildIndex);
                if (scene != null) Engine.Unload(scene);
            });
            return new AsyncOperation();
        }
    }

    public static class SceneUtility
    {
        /// <summary>Takes the scene's name; -1 when the build list has no such scene.</summary>
        public static int GetBuildIndexByScenePath(string scenePath) => Engine.build.FindIndex(b => b.name == scenePath);
    }
}
