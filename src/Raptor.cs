/*
 * Chooses an action by distance on each AI call. Within `attackRange` it uses skill A. Beyond
 * `movingRange` it uses skill B. In between it walks toward the target. Whenever the chosen skill
 * does not start, it walks instead.
 */
using DG.Tweening;
using UnityEngine;

public class Raptor : JungleMonster
{
    [SerializeField]
    float movingRange;

    [SerializeField]
    float attackRange;

    [SerializeField]
    Skill_Raptor skillB;

    public override bool SkillA(Skill.Option option, IHitableObject target = null)
    {
        // The option and target arguments are ignored. The skill always aims at the current
        // `target`.
        return ActiveSkill(skillA, this.target);
    }

    bool SkillB()
    {
        return ActiveSkill(skillB, target);
    }

    bool InAttackRange(float sqrDistance)
    {
        return sqrDistance < attackRange * attackRange;
    }

    /// <summary>
    /// True only when farther than `attackRange` but within `movingRange`.
    /// </summary>
    bool InMovingRange(float sqrDistance)
    {
        if (InAttackRange(sqrDistance))
            return false;

        return sqrDistance < movingRange * movingRange;
    }

    /// <summary>
    /// Strictly beyond `movingRange`. A distance exactly equal to it falls through to walking.
    /// </summary>
    bool InFlyingRange(float sqrDistance)
    {
        return movingRange * movingRange < sqrDistance;
    }

    protected override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, movingRange);
    }

    protected override void AI()
    {
        Vector2 diff = target.transform.position - transform.position;
        // The vertical part is fixed at 2, so the squared distance is dx² + 4. For example, dx 3
        // gives 13, which is inside an `attackRange` of 4 (16). An `attackRange` of 2 or less
        // never triggers skill A.
        diff.y = 2f;

        var sqrDistance = diff.sqrMagnitude;

        if (InAttackRange(sqrDistance))
        {
            if (!SkillA())
            {
                MoveTo(target);
            }
        }
        else if (InFlyingRange(sqrDistance))
        {
            if (!SkillB())
            {
                MoveTo(target);
            }
        }
        else
        {
            MoveTo(target);
        }
    }
}
