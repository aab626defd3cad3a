/*
 * On each AI call it tries the meteor first, whatever the distance. If the meteor does not start,
 * it attacks when the target is within `attackRange` and skill A starts. Otherwise it moves toward
 * the target.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class Red : JungleMonster
{
    [SerializeField]
    Skill_Red_Meteor meteor;

    [SerializeField]
    float attackRange;

    bool Attack()
    {
        return ActiveSkill(skillA);
    }

    bool Meteor()
    {
        return ActiveSkill(meteor);
    }

    protected override void AI()
    {
        if (Meteor())
            return;

        if (InRangeTarget(attackRange) && Attack())
            return;

        MoveTo(target);
    }

    protected override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();
        DrawCircle(Color.red, attackRange);
    }
}
