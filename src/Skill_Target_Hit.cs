/*
 * Hits the given target directly, and the tag-based activation does nothing.
 */
using UnityEngine;

public class Skill_Target_Hit : Skill
{
    protected override void Active(Attack attack, TargetTags targetTags)
    {
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        target.Hited(attack);
    }
}
