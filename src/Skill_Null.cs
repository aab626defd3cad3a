/// <summary>
/// Does nothing on either activation path, targeted or tag-based.
/// </summary>
public class Skill_Null : Skill
{
    protected override void Active(Attack attack, IHitableObject target)
    {

    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {

    }
}
