using System;

/// <summary>
/// An Updatable&lt;int&gt; whose Add also reports the amount added through OnAdd.
/// </summary>
public class UpdatableInt : Updatable<int>
{
    public event Action<int> OnAdd;

    public UpdatableInt(int value) : base(value)
    { }

    public new void Add(int amount)
    {
        base.Add(amount);
        OnAdd?.Invoke(amount);
    }
}
