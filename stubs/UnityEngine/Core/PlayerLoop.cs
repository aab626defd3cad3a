// Stand-in for the Unity engine: the player loop that the host and tests drive frame by frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class PlayerLoop
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static System.Action<float> physicsStep;
        internal static bool inFrame;
        static double fixedAccumulator;
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        static int assemblyCount;

        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        public static void UseDataFolder(string path)
        {
            path = Path.GetFullPath(path);
            Directory.CreateDirectory(path);
            Application.dataFolder = path;
            PlayerPrefs.LoadFrom(Path.Combine(path, "playerprefs.json"));
        }

        public static void Run(float seconds)
        {
            // Every frame advances by a fixed 1/60 second here. Unity measures the real time that
            // has passed between frames.
            int n = (int)Math.Round(seconds * 60f);
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            inFrame = true;
            try
            {
                RunInitializeMethods();
                Time.frameCount++;
                Time.unscaledDeltaTime = Time.FrameStep;
                Time.unscaledTimeValue += 1.0 / 60.0;
                Time.frameDelta = Time.FrameStep * Time.timeScale;
                Time.frameTime += (1.0 / 60.0) * Time.timeScale;
                Input.BeginFrame();

                StartPending();
                fixedAccumulator += (1.0 / 60.0) * Time.timeScale;
                // At most 100 fixed steps run per frame here. Unity instead bounds fixed-step
                // catch-up with Time.maximumDeltaTime.
                for (int guard = 0; Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-7 && guard < 100; guard++)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.fixedTimeValue += Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    try
                    {
                        Broadcast("FixedUpdate");
                        try { physicsStep?.Invoke(Time.fixedDeltaTime); } catch (Exception e) { Debug.LogException(e); }
                        Coroutines.Resume(0);
                    }
                    finally { Time.inFixedStep = false; }
                }
                StartPending();
                Broadcast("Update");
                Invokes.Tick();
                Coroutines.Resume(1);
                Broadcast("LateUpdate");
                Coroutines.Resume(2);
                Engine.ProcessDestroys();
                SceneManager.PerformPending();
            }
            finally { inFrame = false; }
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && !mb.gameObjectRef.held && mb.gameObjectRef.activeInHierarchy;

        static void StartPending()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var list = Engine.behaviours.Where(b => !b.started && Runs(b)).ToArray();
                if (list.Length == 0) return;
                foreach (var mb in list)
                {
                    if (mb.started || !Runs(mb)) continue;
                    mb.started = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (var mb in Engine.behaviours.ToArray())
                if (mb.started && Runs(mb) && Messages.Has(mb, message)) Messages.Call(mb, message);
        }

        public static void Reset()
        {
            Engine.DestroyAll();
            Engine.scriptables.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            SceneManager.ClearPending();
            Resources.ClearCache();
            AssetBundle.UnloadAllAssetBundles(true);
            Time.Reset();
            Input.Reset();
            fixedAccumulator = 0f;
            QuitRequested = false;
        }

        public static void Quit()
        {
            foreach (var mb in Engine.behaviours.ToArray())
                if (!mb.destroyed && mb.awoken) Messages.Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        // [RuntimeInitializeOnLoadMethod] statics run once per process (per newly loaded assembly), at a frame or after a scene load.
        internal static void RunInitializeMethods()
        {
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            if (asms.Length == assemblyCount) return;
            assemblyCount = asms.Length;
            foreach (var asm in asms)
            {
                if (!scanned.Add(asm) || asm.IsDynamic || asm.FullName.StartsWith("System") || asm.FullName.StartsWith("Microsoft")) continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                // The attribute's load type is never read here, so every such method runs at this
                // point. Unity orders these methods by their RuntimeInitializeLoadType.
                foreach (var t in types)
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && m.GetParameters().Length == 0)
                            Messages.Invoke(null, m, null);
            }
        }
    }
}
