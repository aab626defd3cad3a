/*
 * GameObject and Transform helpers for toggling active state, detecting destroyed objects and
 * setting a single position axis.
 */
using UnityEngine;

public static class Extension_GameObject
{
    public static void Pass(this Component comp) { }

    public static void ActiveFalse(this GameObject go)
        => go.gameObject.SetActive(false);

    public static void ActiveTrue(this GameObject go)
        => go.gameObject.SetActive(true);

    /// <summary>
    /// Unity's overloaded == reports a destroyed object as null while the C# reference is still
    /// set; together the checks mean destroyed, not merely unassigned.
    /// </summary>
    public static bool IsDestroyed(this GameObject gameObject)
        => gameObject == null && ReferenceEquals(gameObject, null) == false;

    /// <summary>
    /// Position is a struct copy, so a new vector is assigned with only x changed.
    /// </summary>
    public static void SetLocalPosX(this Transform transform, float x)
        => transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);

    public static void SetPosY(this Transform transform, float y)
        => transform.position = new Vector3(transform.position.x, y, transform.position.z);
}
