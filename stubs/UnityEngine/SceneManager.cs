// Stand-in for UnityEngine.SceneManagement (SceneManager) and AsyncOperation (the engine is not available here).
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal float m_progress;
        internal bool m_done;
        internal int m_scene;

        public virtual bool isDone => m_done;
        public virtual float progress => m_progress;
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Host hook: a LoadSceneAsync is not done yet.
        public static bool IsLoading => Engine.s_loads.Count > 0;

        // Destroys the objects not kept with DontDestroyOnLoad and has the host build the scene (at the end of the frame when called inside one).
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation { m_scene = sceneBuildIndex };
            Engine.s_loads.Add(op);
            return op;
        }
    }
}
