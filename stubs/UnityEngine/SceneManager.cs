// Part of the Unity engine stand-in: UnityEngine.SceneManagement.

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int m_Index;
        readonly string m_Name;

        internal Scene(int index, string name) { m_Index = index; m_Name = name; }

        public int buildIndex { get { return m_Index; } }
        public string name { get { return m_Name; } }

        /// <summary>The scene's root objects (those kept by DontDestroyOnLoad are not in it).</summary>
        public GameObject[] GetRootGameObjects()
        {
            return StandIn.s_Roots.FindAll(go => !go.m_DontDestroy).ToArray();
        }
    }

    /// <summary>Scenes are the builders registered with StandIn.RegisterScene. Loading destroys every root object not kept by
    /// DontDestroyOnLoad, runs the builder (then Awake/OnEnable of what it made), then calls OnLevelWasLoaded(index) on every
    /// active script (not for the first scene, as in Unity). A load asked for during a frame happens at its end.</summary>
    public static class SceneManager
    {
        internal static Scene s_Active = new Scene(0, "");

        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(int sceneBuildIndex) { StandIn.LoadScene(sceneBuildIndex); }

        public static void LoadScene(string sceneName)
        {
            int index = StandIn.SceneIndex(sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            else StandIn.LoadScene(index);
        }
    }
}
