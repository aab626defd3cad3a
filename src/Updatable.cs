using System;

/// <summary>
/// Lets (int) read any Updatable whose value converts to int, as (int)c.tier on an Updatable&lt;Tier&gt;.
/// </summary>
public abstract class UpdatableBase
{
    protected abstract object boxed { get; }

    public static explicit operator int(UpdatableBase u) => Convert.ToInt32(u.boxed);
}

/// <summary>
/// A value that notifies on every assignment of v, even an unchanged one; Initialize sets it
/// silently. ++, --, Add and Minus change this instance and notify.
/// </summary>
public class Updatable<T> : UpdatableBase
{
    public event Action<T> OnUpdate;
    public event Action OnUpdateValue;

    private T v_;
    public T v
    {
        get { return v_; }
        set
        {
            v_ = value;
            OnUpdate?.Invoke(value);
            OnUpdateValue?.Invoke();
        }
    }

    protected override object boxed => v_;

    public Updatable(T value)
    {
        v_ = value;
    }

    public void Initialize(T value)
    {
        v_ = value;
    }

    /// <summary>
    /// Subscribes and calls the handler once with the current value.
    /// </summary>
    public void AddUpdateEvent(Action<T> action)
    {
        OnUpdate += action;
        action(v_);
    }

    public void RemoveUpdateEvent(Action<T> action)
    {
        OnUpdate -= action;
    }

    public void Add(T amount) => v = Sum(Convert.ToDouble(amount));

    public void Minus(T amount) => v = Sum(-Convert.ToDouble(amount));

    private T Sum(double amount) => (T)Convert.ChangeType(Convert.ToDouble(v_) + amount, typeof(T));

    public static Updatable<T> operator ++(Updatable<T> u)
    {
        u.v = u.Sum(1);
        return u;
    }

    public static Updatable<T> operator --(Updatable<T> u)
    {
        u.v = u.Sum(-1);
        return u;
    }

    public static implicit operator T(Updatable<T> u) => u.v_;

    public override string ToString() => v_.ToString();
}
