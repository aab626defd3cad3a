/*
 * Each frame this object is placed at the target's x and/or y, with any unused axis set to 0, plus
 * interval. For example, useX only with the target at (5, 3) and interval (0, 2, 0) gives (5, 2,
 * 0).
 */
using UnityEngine;

public class Chaser : MonoBehaviour
{
    public bool useX;
    public bool useY;
    public Vector3 interval;
    public Transform target;

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    private void Update()
    {
        if (target == null)
            return;

        var desiredPos =
            new Vector3(useX ? target.position.x : 0, useY ? target.position.y : 0);

        desiredPos += interval;

        transform.position = desiredPos;
    }
}
