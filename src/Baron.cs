/*
 * Chooses attacks for one boss. SkillA picks a far or near variant by distance and falls back to
 * the base skill. AI runs a priority list on each decision: knockback, skill C, then skill B and
 * the large attack at higher tiers, then the basic attack.
 */
using UnityEngine;

public class Baron : JungleMonster
{
    [SerializeField] Skill skillALarge;
    [SerializeField] Skill skillA3;
    [SerializeField] Skill skillA4;
    [SerializeField] Skill_Baron_B skillB;
    [SerializeField] Skill_Baron_C skillC;
    [SerializeField] Skill_KnockBack knockBack;

    [SerializeField] float legAttackDistance;
    [SerializeField] Animator leg;
    [SerializeField] float knockBackDelay;

    [SerializeField] float a2Distance;

    float atKnockBack;

    public override bool SkillA(Skill.Option option, IHitableObject target = null)
    {
        float distance = (target.GetPosition() - GetPosition()).sqrMagnitude;
        // Far means at or beyond a2Distance, compared on squared lengths; with a2Distance 3 and
        // the target 4 away, 16 is not under 9, so skillA4 is tried.
        bool far = !(distance < a2Distance * a2Distance);

        Skill skill = far ? skillA4 : skillA3;
        // If the chosen variant cannot fire, the plain skillA is tried and its result is returned
        // without playing the attack animation.
        if (!ActiveSkill(skill, option, target))
            return ActiveSkill(skillA, option, target);

        animator.Attack();
        return true;
    }

    protected override void AI()
    {
        float distance = (this.target.transform.position - transform.position).sqrMagnitude;
        // True when the target is inside legAttackDistance, which triggers the knockback.
        bool near = distance < legAttackDistance * legAttackDistance;

        if (near)
            ActiveSkill(knockBack, null);

        if (ActiveSkill(skillC, null))
            return;

        if (tier < Tier.Evolved)
        {
            SkillA(target);
            return;
        }

        if (ActiveSkill(skillB, null))
            return;

        if (ActiveSkill(skillALarge, target))
            return;

        if (tier <= Tier.Immortal)
        {
            SkillA(target);
            return;
        }

        SkillA(target);
    }
}
