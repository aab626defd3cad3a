/*
 * Integer counterpart of ProgressFloat; max is fixed at construction and current starts at 0.
 */
using UnityEngine;

public class ProgressInt
{
    public event System.Action OnUpdate;

    public int current
    {
        get => current_;
        set
        {
            current_ = Mathf.Min(max, value);
            OnUpdate?.Invoke();
        }
    }
    private int current_;

    public int max { get; private set; }

    public bool isMax => current == max;

    public ProgressInt(int max)
    {
        this.max = max;
    }

    public static ProgressInt operator +(ProgressInt progress, int value)
    {
        progress.current += value;

        return progress;
    }

    public static implicit operator float(ProgressInt progress)
    {
        if (progress.max <= progress.current)
        {
            return 1.0f;
        }

        // The cast avoids integer division, so 3 of 4 gives 0.75 instead of 0.
        return (float)progress.current / progress.max;
    }
}
