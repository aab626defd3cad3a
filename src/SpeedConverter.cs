/*
 * Sets the target's speed to its full status speed on `MoveOn`, or to `offSpeedRate` of it on
 * `MoveOff`. For example, 5 × 0.2 gives 1.
 */
using UnityEngine;

public class SpeedConverter : MonoBehaviour
{
    [SerializeField]
    Character target;

    [SerializeField]
    float offSpeedRate = 0.2f;

    public void MoveOn()
    {
        target.SetSpeed(target.GetStatus().speed);
    }

    public void MoveOff()
    {
        target.SetSpeed(target.GetStatus().speed * offSpeedRate);
    }
}
