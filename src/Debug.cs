/*
 * Shadows UnityEngine.Debug for code in the global namespace, forwarding logging and line drawing
 * to Unity and joining multiple log arguments into one message.
 */
using UnityEngine;

public class Debug
{
    /// <summary>
    /// Forwards Unity's flag, which is true in the editor and in development builds.
    /// </summary>
    public static bool isDebugBuild => UnityEngine.Debug.isDebugBuild;

    /// <summary>
    /// A single string argument picks this overload over params, so it is logged unchanged.
    /// </summary>
    public static void Log(string str) => UnityEngine.Debug.Log(str);
    /// <summary>
    /// The arguments are passed to SumAsString with a single-space separator, giving one log entry
    /// rather than one per argument.
    /// </summary>
    public static void Log(params object[] parms) => UnityEngine.Debug.Log(parms.SumAsString(" "));

    public static void LogError(params object[] parms) => UnityEngine.Debug.LogError(parms.SumAsString(" "));

    public static void LogWarning(params object[] parms) => UnityEngine.Debug.LogWarning(parms.SumAsString(" "));

    public static void LogException(System.Exception e) => UnityEngine.Debug.LogException(e);

    public static void Assert(bool condition)
    {
    }

    public static void Assert(bool condition, object message)
    {
    }

    /// <summary>
    /// The drawing overloads pass straight through to Unity, and the lines appear in the Scene
    /// view.
    /// </summary>
    public static void DrawLine(Vector3 src, Vector3 end) => UnityEngine.Debug.DrawLine(src, end);
    public static void DrawLine(Vector3 src, Vector3 end, Color color) => UnityEngine.Debug.DrawLine(src, end, color);
    public static void DrawLine(Vector3 src, Vector3 end, Color color, float duration) => UnityEngine.Debug.DrawLine(src, end, color, duration);

    public static void DrawRay(Vector3 pos, Vector3 direction) => UnityEngine.Debug.DrawRay(pos, direction);
    public static void DrawRay(Vector3 pos, Vector3 direction, Color color) => UnityEngine.Debug.DrawRay(pos, direction, color);
    public static void DrawRay(Vector3 pos, Vector3 direction, Color color, float duration) => UnityEngine.Debug.DrawRay(pos, direction, color, duration);
}
