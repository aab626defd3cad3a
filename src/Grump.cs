/*
 * Picks attacks for a boss by squared distance: skills C and B first, a ranged shot when the
 * target is beyond farArea, movement when it is too close or too far, and the targeted basic
 * attack in between, with the animation following the outcome.
 */
using UnityEngine;

public class Grump : JungleMonster
{
    [SerializeField] float nearArea;
    [SerializeField] float farArea;
    [SerializeField] Animator ani;
    [SerializeField] Skill_Grump_B skillB;
    [SerializeField] Skill_Grump_C skillC;
    [SerializeField] Skill_Shoot skillD;

    public override bool ActiveSkill(Skill skill, Skill.Option option, IHitableObject target = null)
    {
        animator.Stop();
        return base.ActiveSkill(skill, option, target);
    }

    protected override void AI()
    {
        Vector2 distanceVector = target.transform.position - transform.position;

        // The vertical gap is replaced by a fixed 2, so distance is dx² + 4; a target 3 away
        // horizontally gives 13.
        distanceVector.y = 2;
        float distance = distanceVector.sqrMagnitude;

        if (ActiveSkill(skillC, null))
            return;

        if (ActiveSkill(skillB, null))
            return;

        if ((farArea * farArea) < distance)
            if (ActiveSkill(skillD, null))
                return;

        if (nearArea * nearArea > distance ||
            (farArea * farArea) < distance)
        {
            animator.Move();
            MoveTo(target);
            return;
        }

        // A successful attack stops the walk animation, and a failed one keeps it moving.
        if (ActiveSkill(skillA, target))
            animator.Stop();
        else
            animator.Move();
    }

    protected override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, nearArea);

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, farArea);
    }
}
