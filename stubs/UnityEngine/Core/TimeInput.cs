// Stand-in for the Unity engine: Time and Input, both driven by the frame loop and the input feed.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameStep = 1f / 60f;
        internal static double frameTime, fixedTimeValue, unscaledTimeValue;
        internal static float frameDelta;
        internal static bool inFixedStep;
        static float scale = 1f;

        public static float time => (float)(inFixedStep ? fixedTimeValue : frameTime);
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledTime => (float)unscaledTimeValue;
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// This follows the frame feed and not a wall clock, unlike Unity, where it keeps advancing
        /// in real time even during a frame.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledTimeValue;
        public static int frameCount { get; internal set; }
        public static float timeScale { get => scale; set => scale = value < 0f ? 0f : value; }

        internal static void Reset()
        {
            frameTime = fixedTimeValue = unscaledTimeValue = 0;
            frameDelta = 0f;
            unscaledDeltaTime = 0f;
            inFixedStep = false;
            scale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Vector3 mouse;

        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static Vector3 mousePosition => mouse;

        /// <summary>
        /// This returns the raw value with no smoothing, unlike Unity, which eases toward it by the
        /// axis settings; an unknown axis name gives 0 here where Unity throws.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Axis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
                case "Vertical": return Axis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
                default: return 0f;
            }
        }
        static float Axis(KeyCode n1, KeyCode n2, KeyCode p1, KeyCode p2) =>
            (GetKey(p1) || GetKey(p2) ? 1f : 0f) - (GetKey(n1) || GetKey(n2) ? 1f : 0f);

        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            down.UnionWith(pendingDown); up.UnionWith(pendingUp);
            pendingDown.Clear(); pendingUp.Clear();
        }
        internal static void Reset()
        {
            held.Clear(); pendingDown.Clear(); pendingUp.Clear(); down.Clear(); up.Clear();
            mouse = Vector3.zero;
        }
    }
}

namespace UnityEngine.StandIn
{
    public static class InputFeed
    {
        public static void Press(KeyCode k) { if (Input.held.Add(k)) Input.pendingDown.Add(k); }
        public static void Release(KeyCode k) { if (Input.held.Remove(k)) Input.pendingUp.Add(k); }
        public static void MouseDown(int button) => Press(KeyCode.Mouse0 + button);
        public static void MouseUp(int button) => Release(KeyCode.Mouse0 + button);
        public static Vector3 mousePosition { get => Input.mouse; set => Input.mouse = value; }
    }
}
