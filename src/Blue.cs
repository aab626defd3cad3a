/*
 * Drives a boss that tries skills B and C first, uses its basic attack when the target is
 * horizontally within nearArea, and otherwise walks toward the target.
 */
using UnityEngine;

public class Blue : JungleMonster
{
    [SerializeField] Skill skillB;
    [SerializeField] Skill skillC;
    [SerializeField] float nearArea = 2;

    public override bool ActiveSkill(Skill skill, Skill.Option option, IHitableObject target = null)
    {
        animator.Stop();
        return base.ActiveSkill(skill, option, target);
    }

    protected override void AI()
    {
        Vector2 distance = target.transform.position - transform.position;
        float distanceX = Mathf.Abs(distance.x);

        if (ActiveSkill(skillB, null))
            return;

        if (ActiveSkill(skillC, null))
            return;

        // Only the horizontal gap counts, and a failed basic attack falls through to moving.
        if (distanceX < nearArea)
        {
            if (SkillA(null))
                return;
        }

        MoveTo(target);
    }

    protected override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, nearArea);
    }
}
