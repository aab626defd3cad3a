/*
 * Bounds.Random offsets x and y within half the size around the center, e.g. size (4,2) gives x
 * within ±2, y within ±1.
 */
using UnityEngine;

public static class Extension_Vector
{
    public static Vector3 Random(this Bounds bounds)
        => bounds.center + bounds.size.AreaToRandomPos();

    public static Vector3 AreaToRandomPos(this Vector3 area)
        => new Vector3(UnityEngine.Random.Range(-area.x, area.x), UnityEngine.Random.Range(-area.y, area.y)) / 2f;
}
