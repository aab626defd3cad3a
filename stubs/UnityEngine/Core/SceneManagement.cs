// Stand-in for the Unity engine: SceneManager and Scene, building scenes from the host's registered builders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly int handleValue;
        readonly string sceneName;
        internal Scene(int handle, string name) { handleValue = handle; sceneName = name; }
        public string name => sceneName;
        public bool IsValid() => handleValue != 0;
        public override bool Equals(object o) => o is Scene s && s.handleValue == handleValue;
        public override int GetHashCode() => handleValue;
    }

    public static class SceneManager
    {
        static string pendingName;
        static AsyncOperation pendingOp;
        static bool loading;

        public static Scene GetActiveScene() => new Scene(Engine.ActiveHandle, Engine.ActiveName);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// The mode is ignored, so Additive also destroys the current scene's objects, unlike
        /// Unity; outside a frame the scene loads before this call returns, where Unity loads it in
        /// the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!PlayerLoop.inFrame && !loading) { LoadNow(sceneName); return; }
            pendingName = sceneName;
            pendingOp = null;
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation { progressValue = 0.5f };
            pendingName = sceneName;
            pendingOp = op;
            if (!PlayerLoop.inFrame && !loading) PerformPending();
            return op;
        }

        internal static void PerformPending()
        {
            if (pendingName == null) return;
            if (pendingOp != null && !pendingOp.allowSceneActivation) { pendingOp.progressValue = 0.9f; return; }
            var name = pendingName;
            var op = pendingOp;
            pendingName = null;
            pendingOp = null;
            LoadNow(name);
            op?.Complete();
        }
        internal static void ClearPending() { pendingName = null; pendingOp = null; }

        // Destroys the scene's objects (not DontDestroyOnLoad ones), builds the registered scene with Awake held back,
        // fills unset references, then wakes the new objects.
        static void LoadNow(string name)
        {
            if (!PlayerLoop.builders.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered (PlayerLoop.RegisterScene).");
                return;
            }
            Engine.DestroyRoots(g => g.sceneHandle != Engine.DontDestroyHandle);
            Engine.NewScene(name);
            loading = true;
            Engine.BeginHold();
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally
            {
                try { Filler.FillScene(Engine.HeldObjects()); }
                catch (Exception e) { Debug.LogException(e); }
                try { Engine.EndHold(); }
                finally { loading = false; }
            }
            PlayerLoop.RunInitializeMethods();
        }
    }
}
