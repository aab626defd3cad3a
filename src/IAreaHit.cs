/// <summary>
/// An area that hits every body inside it at once.
/// </summary>
public interface IAreaHit
{
    void Active(Attack attack, TargetTags targetTags);
}
