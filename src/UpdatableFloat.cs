/// <summary>
/// Specialises Updatable for float, passing the starting value straight to the base constructor.
/// </summary>
public class UpdatableFloat : Updatable<float>
{
    public UpdatableFloat(float value) : base(value)
    { }
}
