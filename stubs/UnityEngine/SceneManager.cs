// Stand-in for the engine's scene manager: the build's scenes come from the host's registry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { progress = 1; isDone = true; completed?.Invoke(this); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int index;
        public int buildIndex => index;
        public string name => index >= 0 && index < SceneManager.scenes.Count ? SceneManager.scenes[index].Key : null;
        /// <summary>
        /// True only for the active scene, unlike Unity, where a scene loaded additively beside the
        /// active one also counts as loaded.
        /// </summary>
        public bool isLoaded => SceneManager.active == index;
        public bool IsValid() => index >= 0;
        /// <summary>
        /// Returns every live root object from Engine.Live(), whatever this scene is, unlike Unity,
        /// which returns only the roots of this scene.
        /// </summary>
        public GameObject[] GetRootGameObjects() => Engine.Live().Where(g => g.transform.parent == null).ToArray();
        public static bool operator ==(Scene a, Scene b) => a.index == b.index;
        public static bool operator !=(Scene a, Scene b) => a.index != b.index;
        public override bool Equals(object o) => o is Scene s && s.index == index;
        public override int GetHashCode() => index;
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int i) => i >= 0 && i < SceneManager.scenes.Count ? "Assets/Scenes/" + SceneManager.scenes[i].Key + ".unity" : "";
    }

    public static class SceneManager
    {
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static int active = -1;
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

        public static event Action<Scene, Scene> activeSceneChanged;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The host adds the build's scenes in build order.</summary>
        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static int sceneCountInBuildSettings => scenes.Count;
        internal static int IndexOf(string name) => scenes.FindIndex(s => s.Key == name);
        internal static Action Builder(int index) => scenes[index].Value;
        internal static void SetActive(int index) { active = index; Time.levelLoadTime = Time.time; }
        internal static void RaiseLoaded(Scene old)
        {
            Scene now = GetActiveScene();
            sceneLoaded?.Invoke(now, LoadSceneMode.Single);
            activeSceneChanged?.Invoke(old, now);
        }

        public static Scene GetActiveScene() => new Scene { index = active };
        public static Scene GetSceneByBuildIndex(int i) => new Scene { index = i };

        static int Check(int index)
        {
            if (index < 0 || index >= scenes.Count) throw new ArgumentException("Scene with build index " + index + " couldn't be loaded because it is not in the build.");
            return index;
        }
        static int Check(string name)
        {
            int i = IndexOf(name);
            if (i < 0) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build.");
            return i;
        }

        public static void LoadScene(int index) { Engine.pendingScene = Check(index); }
        public static void LoadScene(string name) { Engine.pendingScene = Check(name); }
        /// <summary>
        /// The mode is ignored, so Additive loads as Single, unlike Unity, which keeps the current
        /// scene open for Additive.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode) { LoadScene(name); }
        public static AsyncOperation LoadSceneAsync(int index) => Queue(Check(index));
        public static AsyncOperation LoadSceneAsync(string name) => Queue(Check(name));
        /// <summary>
        /// Ignores the mode just as the synchronous overload does.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) => LoadSceneAsync(name);

        static AsyncOperation Queue(int index)
        {
            var op = new AsyncOperation { scene = index };
            loading.Add(op);
            return op;
        }

        // Loading takes half a second to reach 0.9; the scene then waits for allowSceneActivation.
        internal static void StepAsync()
        {
            foreach (var op in loading.ToArray())
            {
                if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 1.8f * Time.unscaledDeltaTime); continue; }
                if (!op.allowSceneActivation || Engine.pendingScene >= 0) continue;
                loading.Remove(op);
                Engine.pendingScene = op.scene;
                op.Complete();
            }
        }
    }
}
