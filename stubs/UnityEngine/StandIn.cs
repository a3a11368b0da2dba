// The stand-in's own entry points (no Unity counterpart): the host or a test runs frames and resets the engine state through it.
namespace UnityEngine
{
    public static class StandIn
    {
        public static bool QuitRequested { get; internal set; }

        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            MonoBehaviour.RunStarts();
            MonoBehaviour.RunUpdates(false);
            Coroutine.ResumeAll();
            MonoBehaviour.RunInvokes();
            MonoBehaviour.RunUpdates(true);
            Object.ProcessPendingDestroys();
            SceneManagement.SceneManager.FinishPendingLoads();
        }

        public static void Reset()
        {
            GameObject.DestroyAllInScene(false);
            GameObject.ClearScene();
            MonoBehaviour.ClearAll();
            Coroutine.ClearAll();
            Object.ClearPendingDestroys();
            SceneManagement.SceneManager.Reset();
            Time.Reset();
            Resources.DropCache();
            PlayerPrefs.DropCache();
            QuitRequested = false;
        }
    }
}
