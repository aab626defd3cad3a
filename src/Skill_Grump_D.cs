/*
 * Activation with target tags does nothing, and single-target activation throws.
 */
using DG.Tweening;

public class Skill_Grump_D : Skill
{
    protected override void Active(Attack attack, IHitableObject target)
    {
        throw new System.NotImplementedException();
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
    }
}
