/*
 * Tracks a float value capped at a maximum, raises OnUpdate on every change, and converts to a 0–1
 * fill ratio.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class ProgressFloat
{
    public event System.Action OnUpdate;

    [ShowInInspector, ReadOnly]
    public float current
    {
        get => current_;
        set
        {
            // Only the upper bound is clamped, so negative values are kept.
            current_ = Mathf.Min(max, value);
            OnUpdate?.Invoke();
        }
    }
    [SerializeField, HideInInspector]
    private float current_;

    [ShowInInspector, ReadOnly]
    public float max
    {
        get => max_;
        set
        {
            max_ = value;
            // Re-runs the setter so that lowering max also lowers current, which raises OnUpdate.
            current = current;
        }
    }
    private float max_;

    public bool isMax => current == max;

    public ProgressFloat(float max)
    {
        this.max = max;
    }

    public void Clear()
    {
        current = 0.0f;
    }

    public static ProgressFloat operator +(ProgressFloat progress, float value)
    {
        progress.current += value;

        return progress;
    }

    public static implicit operator float(ProgressFloat progress)
    {
        // Full or empty maximums give 1. For example, max 0 and current 0 return 1, while 3 of 4
        // returns 0.75.
        if (progress.max <= progress.current)
        {
            return 1.0f;
        }

        return progress.current / progress.max;
    }
}
